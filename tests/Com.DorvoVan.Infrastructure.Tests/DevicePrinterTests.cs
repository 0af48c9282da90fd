/*
 * Checks how a DevicePrinter built over a DeviceInfo and its address list picks a connection and
 * describes it. The first valid address decides ConnectionString, InfoConnectionType,
 * NetworkConnection and HostName. The tests also cover copying addresses from another printer,
 * equality and ordering, and an XML round trip of DevicePrinterHostIO. Every printer comes from
 * the Printer helper, which uses the model as both display name and model and derives the serial
 * number from it.
 */
namespace Com.DorvoVan.Infrastructure.Tests
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Xml.Serialization;
    using Com.DorvoVan.Infrastructure.Discovery;
    using Com.DorvoVan.Infrastructure.Utilities;
    using Com.Hp.Evraria.Briberix.HostIO;
    using Xunit;

    /// <summary>
    /// The printer model.
    /// </summary>
    public class DevicePrinterTests
    {
        [Fact]
        public void AnIPv4AddressGivesAnIPConnection()
        {
            DevicePrinter printer = Printer("Model A", new Address { Type = AddressType.IPv4, Name = "127.0.0.1" });

            // An IPv4 address shows as "IP (address)" and is used as-is for the network
            // connection, while the host name comes from a lookup of the same address.
            Assert.Equal("IP (127.0.0.1)", printer.ConnectionString);
            Assert.Equal(ConnectionType.IP, printer.InfoConnectionType);
            Assert.Equal("127.0.0.1", printer.NetworkConnection);
            Assert.Equal(NorvaLorUtilityValidator.GetHostNameFromIP("127.0.0.1"), printer.HostName);
        }

        [Fact]
        public void AnIPv6AddressIsBracketed()
        {
            DevicePrinter printer = Printer("Model B", new Address { Type = AddressType.IPv6, Name = "::1" });

            Assert.Equal("IP (::1)", printer.ConnectionString);
            // The IPv6 address keeps its bare form in the display string but is wrapped in
            // brackets for the network connection.
            Assert.Equal("[::1]", printer.NetworkConnection);
        }

        [Fact]
        public void AHostNameConnectsThroughItsIP()
        {
            DevicePrinter printer = Printer("Model B", new Address { Type = AddressType.Hostname, Name = "localhost" });

            Assert.Equal("localhost", printer.ConnectionString);
            Assert.Equal(ConnectionType.HostName, printer.InfoConnectionType);
            Assert.Equal("localhost", printer.HostName);
            // A host name is shown as given, and the network connection is the address it resolves
            // to; here "localhost" gives 127.0.0.1.
            Assert.Equal("127.0.0.1", printer.NetworkConnection);
        }

        [Fact]
        public void UsbPrintAndPrivateIPv6AreUsbConnections()
        {
            DevicePrinter usb = Printer("Model A", new Address { Type = AddressType.UsbPrint, Name = "USB001", UID = @"dev://./USBPRINT/Model_A#1" });
            DevicePrinter privateIPv6 = Printer("Model A", new Address { Type = AddressType.IPv6_Private, Name = "fe80::1", UID = "tcp://[fe80::1]" });

            // A UsbPrint address shows only "USB", and an IPv6_Private address also counts as a
            // USB connection rather than IP.
            Assert.Equal("USB", usb.ConnectionString);
            Assert.Equal(ConnectionType.USB, usb.InfoConnectionType);
            Assert.Equal(ConnectionType.USB, privateIPv6.InfoConnectionType);
        }

        [Fact]
        public void OnlyAValidAddressIsPreferred()
        {
            DevicePrinter printer = Printer(
                "Model A",
                new Address { Type = AddressType.RPC, Name = "server" },
                new Address { Type = AddressType.UsbPrint, Name = "USB001", UID = "dev://./DOT4/Model_A" },
                new Address { Type = AddressType.IPv4, Name = "127.0.0.1" });
            DevicePrinter none = Printer("Model A", new Address { Type = AddressType.RPC, Name = "server" });

            // The RPC address and the DOT4 USB address are passed over, so the later IPv4 address
            // is the one that decides the connection.
            Assert.Equal("IP (127.0.0.1)", printer.ConnectionString);
            // With no usable address the string is "-" and the type falls back to Any.
            Assert.Equal("-", none.ConnectionString);
            Assert.Equal(ConnectionType.Any, none.InfoConnectionType);
        }

        [Fact]
        public void UpdateConnectionInfoTakesTheSourceAddresses()
        {
            DevicePrinter printer = Printer("Model B", new Address { Type = AddressType.IPv4, Name = "127.0.0.1" });

            // The hostname address from the source replaces the IPv4 one, so both the display
            // string and the connection type change.
            printer.UpdateConnectionInfo(Printer("Model B", new Address { Type = AddressType.Hostname, Name = "localhost" }));

            Assert.Equal("localhost", printer.ConnectionString);
            Assert.Equal(ConnectionType.HostName, printer.InfoConnectionType);

            // A printer made with the parameterless constructor, which XML deserialization also
            // uses, can still take addresses from another printer.
            DevicePrinter empty = new DevicePrinterHostIO();
            empty.UpdateConnectionInfo(printer);
            Assert.Equal("localhost", empty.ConnectionString);
        }

        [Fact]
        public void PrintersAreEqualByDriverName()
        {
            // Equality, hashing and ordering all follow the printer's name, so two printers built
            // from the same model count as one in a HashSet, and "Model A" sorts before "Model B".
            Assert.Equal(Printer("Model A"), Printer("Model A"));
            Assert.NotEqual(Printer("Model A"), Printer("Model B"));
            Assert.True(Printer("Model A").CompareTo(Printer("Model B")) < 0);
            Assert.Single(new HashSet<DevicePrinter> { Printer("Model A"), Printer("Model A") });
        }

        [Fact]
        public void APrinterRoundTripsThroughXml()
        {
            DevicePrinter printer = Printer("Model A", new Address { Type = AddressType.IPv4, Name = "127.0.0.1" });
            printer.IsSelected = true;
            // The serializer is built for the concrete DevicePrinterHostIO type, the type actually
            // being serialized.
            XmlSerializer serializer = new XmlSerializer(typeof(DevicePrinterHostIO));
            StringWriter xml = new StringWriter();

            serializer.Serialize(xml, printer);
            DevicePrinter copy = (DevicePrinter)serializer.Deserialize(new StringReader(xml.ToString()));

            Assert.Equal(printer.DriverName, copy.DriverName);
            Assert.Equal(printer.Model, copy.Model);
            Assert.Equal(printer.SerialNumber, copy.SerialNumber);
            Assert.Equal("127.0.0.1", copy.NetworkConnection);
            Assert.Equal(printer.HostName, copy.HostName);
            // The selection flag and the network address survive the round trip.
            Assert.True(copy.IsSelected);
            // FWVersion comes back empty although the source printer had "2.0", so the firmware
            // version does not survive the round trip.
            Assert.Equal(string.Empty, copy.FWVersion);
        }

        private static DevicePrinter Printer(string model, params Address[] addresses)
        {
            // Every field is derived from the model name, so two calls with the same model give
            // printers with matching display name, model and serial number.
            return new DevicePrinterHostIO(new DeviceInfo(new Collection<Address>(addresses)) { DisplayName = model, Model = model, SerialNumber = "SN-" + model, FWVersion = "2.0" });
        }
    }
}
