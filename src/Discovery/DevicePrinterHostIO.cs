namespace Com.DorvoVan.Infrastructure.Discovery
{
    using System;
    using System.Threading.Tasks;
    using System.Xml.Serialization;
    using Com.Hp.Evraria.Briberix.HostIO;
    using HostIO = Com.Hp.Evraria.Briberix.HostIO;
    using Com.DorvoVan.Infrastructure.Utilities;

    /// <summary>
    /// Device Printer mapping hostIO
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(DevicePrinter))]
    public class DevicePrinterHostIO : DevicePrinter
    {
        /// <summary>
        /// Devices information from HostIO.
        /// </summary>
        [NonSerialized]
        private HostIO.DeviceInfo devinfo;

        /// <summary>
        /// Xml content of the printer.
        /// </summary>
        [XmlIgnore]
        private string content = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePrinterHostIO"/> class.
        /// </summary>
        public DevicePrinterHostIO()
        {
            // Resets the connection fields to the "-" / Any / empty placeholders and leaves
            // devinfo null. HostName keeps its base default of empty.
            this.ConfigureConnectionValues(null);
            this.devinfo = null;
            this.DriverName = string.Empty;
            this.FWVersion = string.Empty;
            this.Model = string.Empty;
            this.ProductNumber = string.Empty;
            this.CurrentConnectionStatus = ConnectionStatus.NotReady;
            this.SerialNumber = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePrinterHostIO"/> class.
        /// </summary>
        /// <param name="device">Device from hostIO.</param>
        [CLSCompliant(false)]
        public DevicePrinterHostIO(HostIO.DeviceInfo device)
        {
            // With a null device, DriverName, Model, FWVersion and SerialNumber stay null rather
            // than empty, and the connection fields keep their base defaults.
            if (device != null)
            {
                // The first valid address in AddressList order drives all connection fields, so
                // there is one connection per printer.
                HostIO.Address preferentialAddress = GetPreferentialConnectionAddress(device);
                this.ConfigureConnectionValues(preferentialAddress);
                this.devinfo = device;
                // CompareTo and Equals match on DriverName, so two devices with the same
                // DisplayName count as equal.
                this.DriverName = device.DisplayName;
                this.FWVersion = device.FWVersion;
                this.Model = device.Model;
                this.SerialNumber = device.SerialNumber;
            }

            this.ProductNumber = string.Empty;
            this.CurrentConnectionStatus = ConnectionStatus.NotReady;
        }

        /// <summary>
        /// Gets the identification unique ID for the printer.
        /// </summary>
        [XmlIgnore]
        public override string Identifier
        {
            // The serial number is the identity, so a printer built without device data has an
            // empty or null Identifier.
            get { return this.SerialNumber; }
        }

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        [XmlIgnore]
        public override string Content
        {
            get
            {
                return this.content;
            }

            set
            {
                this.content = value;
            }
        }

        /// <summary>
        /// Gets the name of the first element of the Address list in this printer.
        /// </summary>
        [XmlIgnore]
        protected string ConnectionTargetName
        {
            get
            {
                // An empty address list yields an empty string instead of an index error.
                if (this.devinfo.AddressList.Count < 1)
                {
                    return string.Empty;
                }

                return this.devinfo.AddressList[0].Name;
            }
        }

        /// <summary>
        /// Gets the prefential connection address.
        /// </summary>
        /// <param name="device">The connection device.</param>
        /// <returns>Prefential HostIO addrress for the connect and get pring device information.</returns>
        [CLSCompliant(false)]
        public static HostIO.Address GetPreferentialConnectionAddress(HostIO.DeviceInfo device)
        {
            // Returns null when the device is null or no address passes IsValidConnection.
            HostIO.Address addressValue = null;
            if (device != null)
            {
                foreach (HostIO.Address address in device.AddressList)
                {
                    if (DevicePrinterHostIO.IsValidConnection(address))
                    {
                        addressValue = address;
                        break;
                    }
                }
            }

            return addressValue;
        }

        /// <summary>
        /// Configure connection values in order to just have one connection by each printer. We can not configure all connection types as different printers or it wont't show the connection edit boxes that we want.
        /// </summary>
        /// <param name="source">Source printer to update the data from.</param>
        public override void UpdateConnectionInfo(DevicePrinter source)
        {
            //// This method is for updating all connectionn info in case of network validations. This update will consider that the user is doing the configuration and then the information will be updated with the correct values.
            DevicePrinterHostIO sourceHostIOPrinter = source as DevicePrinterHostIO;
            if (sourceHostIOPrinter != null && sourceHostIOPrinter.devinfo != null)
            {
                // Only the address list is taken from the source, and the connection fields are
                // then recomputed from it. A source that is not a DevicePrinterHostIO, or that has
                // no device info, is ignored; a printer without device info keeps none.
                if (this.devinfo != null)
                {
                    this.devinfo.AddressList = sourceHostIOPrinter.devinfo.AddressList;
                }

                HostIO.Address preferentialAddress = DevicePrinterHostIO.GetPreferentialConnectionAddress(sourceHostIOPrinter.devinfo);
                this.ConfigureConnectionValues(preferentialAddress);
            }
        }

        /// <summary>
        /// Determines whether [is valid connection] [the specified address].
        /// </summary>
        /// <param name="address">The address to be validated.</param>
        /// <returns>True in case of valid connections, false in any other case.</returns>
        [CLSCompliant(false)]
        protected static bool IsValidConnection(HostIO.Address address)
        {
            if (address == null)
            {
                return false;
            }

            HostIO.AddressType addressType = address.Type;

            //// Support the connection via USBPrint.
            if ((address.Type == HostIO.AddressType.UsbPrint) && (address.UID.StartsWith("dev://./USBPRINT", StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }

            ///// IPv6_Private is not supported for connection, but this Provider provide this data in the Discovery, so we need to capture it otherwise we can not find the printer based on IP/HostName
            return (addressType == HostIO.AddressType.IPv4) ||
                   (addressType == HostIO.AddressType.IPv6) ||
                   (addressType == HostIO.AddressType.IPv6_Private) ||
                   (addressType == HostIO.AddressType.Hostname);
        }

        /// <summary>
        /// Gets the name of the load address as host.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <returns>The Host Name.</returns>
        protected static string LoadAddressAsHostName(string address)
        {
            // "-" is returned when the lookup gives null or empty, matching the placeholder used
            // for ConnectionString.
            string hostDNSName = "-";

            // Reading Result blocks until the lookup finishes, so this call is synchronous. A
            // failure inside the lookup surfaces as an AggregateException.
            Task<string> hostDNS = Task<string>.Factory.StartNew(() => NorvaLorUtilityValidator.GetHostNameFromIP(address));
            if (!string.IsNullOrEmpty(hostDNS.Result))
            {
                hostDNSName = hostDNS.Result;
            }

            return hostDNSName;
        }

        /// <summary>
        /// Configures the connection type qualifier.
        /// </summary>
        /// <param name="address">The connection string address.</param>
        [CLSCompliant(false)]
        protected void ConfigureConnectionValues(HostIO.Address address)
        {
            // Just One Connection per printer.
            this.ConnectionString = "-";
            // These are reset first, so a null address or an unhandled type leaves "-", Any and an
            // empty NetworkConnection. HostName is not reset.
            this.InfoConnectionType = ConnectionType.Any;
            this.NetworkConnection = string.Empty;

            if (address != null)
            {
                switch (address.Type)
                {
                    case HostIO.AddressType.Hostname:
                        this.ConnectionString = address.Name;
                        this.InfoConnectionType = ConnectionType.HostName;
                        this.HostName = address.Name;
                        // For host names, NetworkConnection holds the resolved IP, not the name.
                        this.NetworkConnection = NorvaLorUtilityValidator.GetIPFromHost(address.Name);
                        break;

                    case HostIO.AddressType.IPv4:
                    case HostIO.AddressType.IPv6:
                        // For an address named A this gives "IP (A)".
                        this.ConnectionString = "IP (" + address.Name + ")";

                        this.InfoConnectionType = ConnectionType.IP;
                        if (address.Type == AddressType.IPv6)
                        {
                            // The IPv6 form is bracketed, "[A]", as IPv6 literals are written in
                            // URIs.
                            this.NetworkConnection = "[" + address.Name + "]";
                        }
                        else
                        {
                            this.NetworkConnection = address.Name;
                        }

                        this.HostName = LoadAddressAsHostName(address.Name);
                        break;

                    //// Only Driverless printers are connected via USBPrint.
                    case HostIO.AddressType.UsbPrint:
                        // Other UsbPrint addresses keep the "-" / Any placeholders.
                        if (address.UID.StartsWith("dev://./USBPRINT", StringComparison.OrdinalIgnoreCase))
                        {
                            this.ConnectionString = "USB";
                            this.InfoConnectionType = ConnectionType.USB;
                        }

                        break;

                    case HostIO.AddressType.IPv6_Private:
                        // IPv6_Private addresses are presented as USB connections, not as IP.
                        this.ConnectionString = "USB";
                        this.InfoConnectionType = ConnectionType.USB;
                        break;

                    default:
                        break;
                }
            }
        }
    }
}
