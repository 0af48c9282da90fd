// Stand-in for the printer vendor's HostIO library (not served by any registry): a connection to
// one printer. A printer answers when a network device of the devices file (HOSTIO_DEVICES)
// lists an address of the same name.
namespace Com.Hp.Evraria.Briberix.HostIO
{
    using System;
    using System.Linq;

    /// <summary>
    /// What a printer reports about itself.
    /// </summary>
    public class PrinterInfo
    {
        /// <summary>
        /// Gets or sets the product name.
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        public string FWVersion { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the vendor name.
        /// </summary>
        public string VendorName { get; set; }
    }

    /// <summary>
    /// A connection to the printer at one address.
    /// </summary>
    public class Context
    {
        private readonly Address address;

        private readonly string protocol;

        private long timeout;

        /// <summary>
        /// Initializes a new instance of the <see cref="Context"/> class.
        /// </summary>
        /// <param name="address">The printer's address.</param>
        /// <param name="protocol">The protocol to talk, such as "SNMPCapPrinter".</param>
        public Context(Address address, string protocol)
        {
            this.address = address;
            this.protocol = protocol;
        }

        /// <summary>
        /// Tells whether the context can be used: its address has a name.
        /// </summary>
        /// <returns>True when the context is valid.</returns>
        public bool Validate()
        {
            bool valid = this.address != null && !string.IsNullOrEmpty(this.address.Name);
            Log.Write(LogLevel.Debug, "Context " + this.protocol + " valid: " + valid);
            return valid;
        }

        /// <summary>
        /// Sets the timeout of each operation.
        /// </summary>
        /// <param name="value">The timeout.</param>
        public void SetTimeout(long value)
        {
            this.timeout = value;
        }

        /// <summary>
        /// Asks the printer for its information.
        /// </summary>
        /// <returns>The information, or null when no printer answers.</returns>
        public PrinterInfo GetPrinterInfo()
        {
            Log.Write(LogLevel.Debug, "GetPrinterInfo " + this.address.Name + " timeout " + this.timeout);
            DeviceInfo device = Discovery.Read(Discovery.DiscoveryProviders.Net).FirstOrDefault(
                d => d.AddressList.Any(a => string.Equals(a.Name, this.address.Name, StringComparison.OrdinalIgnoreCase)));
            if (device == null)
            {
                Log.Write(LogLevel.Error, "GetPrinterInfo " + this.address.Name + ": no printer answers");
                return null;
            }

            Log.Write(LogLevel.Info, "GetPrinterInfo " + this.address.Name + ": " + device.Model);
            return new PrinterInfo { ProductName = device.Model, FWVersion = device.FWVersion, SerialNumber = device.SerialNumber, VendorName = device.Vendor };
        }
    }
}
