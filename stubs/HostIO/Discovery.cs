// Stand-in for the printer vendor's HostIO library (not served by any registry): device discovery.
// The queues and network printers it finds are read from the XML devices file that the
// environment variable HOSTIO_DEVICES names (see the README).
namespace Com.Hp.Evraria.Briberix.HostIO
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// A discovered device.
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceInfo"/> class.
        /// </summary>
        /// <param name="addressList">The addresses of the device.</param>
        public DeviceInfo(Collection<Address> addressList)
        {
            this.AddressList = addressList;
        }

        /// <summary>
        /// Gets or sets the addresses of the device.
        /// </summary>
        public Collection<Address> AddressList { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        public string FWVersion { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the vendor.
        /// </summary>
        public string Vendor { get; set; }
    }

    /// <summary>
    /// A list of devices.
    /// </summary>
    public class DeviceList
    {
        /// <summary>
        /// Gets the devices.
        /// </summary>
        public Collection<DeviceInfo> Devices { get; } = new Collection<DeviceInfo>();
    }

    /// <summary>
    /// The groups of devices that a discovery finds.
    /// </summary>
    public class DeviceGroupList
    {
        /// <summary>
        /// Gets the groups.
        /// </summary>
        public Collection<DeviceList> Groups { get; } = new Collection<DeviceList>();
    }

    /// <summary>
    /// Discovers devices.
    /// </summary>
    public static class Discovery
    {
        /// <summary>
        /// Where devices are discovered.
        /// </summary>
        public enum DiscoveryProviders
        {
            /// <summary>
            /// The print queues of this computer.
            /// </summary>
            Queues,

            /// <summary>
            /// The printers on the network.
            /// </summary>
            Net
        }

        /// <summary>
        /// Discovers the devices of a provider, as new objects on every call.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="fromCache">Ignored: the devices file is read on every call.</param>
        /// <returns>One group with the devices found.</returns>
        public static DeviceGroupList GetDevices(DiscoveryProviders provider, bool fromCache)
        {
            DeviceList list = new DeviceList();
            foreach (DeviceInfo device in Read(provider))
            {
                list.Devices.Add(device);
            }

            DeviceGroupList groups = new DeviceGroupList();
            groups.Groups.Add(list);
            Log.Write(LogLevel.Info, "GetDevices " + provider + ": " + list.Devices.Count + " devices found");
            return groups;
        }

        /// <summary>
        /// Reads the devices of a provider from the devices file.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <returns>The devices, none when no file is set.</returns>
        internal static DeviceInfo[] Read(DiscoveryProviders provider)
        {
            string path = Environment.GetEnvironmentVariable("HOSTIO_DEVICES");
            Log.Write(LogLevel.Debug, "Reading devices file " + path);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Log.Write(LogLevel.Warning, "No devices file: set HOSTIO_DEVICES");
                return new DeviceInfo[0];
            }

            return XDocument.Load(path).Root.Elements("device")
                .Where(d => (string)d.Attribute("provider") == provider.ToString())
                .Select(d => new DeviceInfo(new Collection<Address>(d.Elements("address").Select(a => new Address
                {
                    Type = (AddressType)Enum.Parse(typeof(AddressType), (string)a.Attribute("type")),
                    Name = (string)a.Attribute("name"),
                    UID = (string)a.Attribute("uid"),
                }).ToList()))
                {
                    DisplayName = (string)d.Attribute("displayName"),
                    Model = (string)d.Attribute("model"),
                    SerialNumber = (string)d.Attribute("serialNumber"),
                    FWVersion = (string)d.Attribute("fwVersion"),
                    Vendor = (string)d.Attribute("vendor"),
                })
                .ToArray();
        }
    }
}
