namespace Com.DorvoVan.Infrastructure.Discovery
{
    using System;
#if CODE_ANALYSIS
    using System.Diagnostics.CodeAnalysis;
#endif
    using System.Xml.Serialization;

    /// <summary>
    /// Base class for the Printer elements managed.
    /// This class is Marked as Serializable in order to implement a good tracking of the printers available from the start until the end.
    /// </summary>
#if CODE_ANALYSIS
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "Only implemented methods are really needed")]
#endif
    [Serializable]
    public abstract class DevicePrinter : IComparable<DevicePrinter>
    {
        /// <summary>
        /// Name of the device printer installed of this printer.
        /// </summary>
        [XmlIgnore]
        private string driverName;

        /// <summary>
        /// Printer model. Usually obtained from the Device printer.
        /// </summary>
        [XmlIgnore]
        private string model;

        /// <summary>
        /// Network connection type. Could be IP or HostName.
        /// </summary>
        [XmlIgnore]
        private string networkConnection = string.Empty;

        /// <summary>
        /// Host name of the printer.
        /// </summary>
        [XmlIgnore]
        private string hostName = string.Empty;

        /// <summary>
        /// Serial number of the printer.
        /// </summary>
        [XmlIgnore]
        private string serialNumber;

        /// <summary>
        /// Product number of the printer. It is an Extended Information. Used by the printer Web Site.
        /// </summary>
        [XmlIgnore]
        private string productNumber;

        /// <summary>
        /// Firmware version of the printer. It is an Extended Information. Used by the printer Web Site.
        /// </summary>
        [XmlIgnore]
        private string firmwareVer;

        /// <summary>
        /// Determine if this printer is currently managed for the installer.
        /// </summary>
        [XmlIgnore]
        private bool isRealPrinter = true;

        /// <summary>
        /// Connection type qualifier for the printer.
        /// </summary>
        [XmlIgnore]
        private string connectionString;

        /// <summary>
        /// Type of connection of the printer. It is a simple connection type qualifier, with just one value each printer.
        /// </summary>
        [XmlIgnore]
        private ConnectionType infoConnectionType;

        /// <summary>
        /// Connection status. Provides the status of this printer, in order to avoid non localized arguments when a printer is connected.
        /// </summary>
        [XmlIgnore]
        private ConnectionStatus currentConnectionStatus;

        /// <summary>
        /// Whether this printer is selected.
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Determine if this printer is a driverless printer.
        /// </summary>
        [XmlIgnore]
        private bool isDriverlessPrinter;

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePrinter"/> class.
        /// </summary>
        protected DevicePrinter()
        {
        }

        /// <summary>
        /// Gets the identification unique ID for the printer.
        /// </summary>
        [XmlIgnore]
        public abstract string Identifier
        {
            get;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this printer is a real printer or a printer that should be shown in the printer list but should not be managed in the installer.
        /// </summary>
        /// <remarks>
        /// <para>
        /// There are some cases where we need to add to the printers list disabled printers, not being managed by the installer for any new printer, these cases are:
        /// <list type="bullet">
        /// <item><description>Selected printer missing from the network. In this case we add this disabled printer telling the user that the printer wasn't found.</description></item>
        /// <item><description>Embedded SP2 with a network printer scheme. In this case we should show the network printer also avaoidind being managed for install.</description></item>
        /// </list>
        /// </para>
        /// </remarks>
        [XmlIgnore]
        public bool IsRealPrinter
        {
            get { return this.isRealPrinter; }
            protected set { this.isRealPrinter = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this printer is has been discovered using Ip Address.
        /// </summary>
        [XmlIgnore]
        public bool IsDriverlessPrinter
        {
            get { return this.isDriverlessPrinter; }
            set { this.isDriverlessPrinter = value; }
        }

        /// <summary>
        /// Gets or sets the name of the driver used to install this printer.
        /// </summary>
        [XmlElement("DriverName")]
        public string DriverName
        {
            get
            {
                return this.driverName;
            }

            set
            {
                this.driverName = value;
            }
        }

        /// <summary>
        /// Gets or sets the printer model.
        /// </summary>
        [XmlElement("Model")]
        public string Model
        {
            get
            {
                return this.model;
            }

            set
            {
                this.model = value;
            }
        }

        /// <summary>
        /// Gets or sets the serial number of the printer.
        /// </summary>
        [XmlElement("SerialNumber")]
        public string SerialNumber
        {
            get
            {
                return this.serialNumber;
            }

            set
            {
                this.serialNumber = value;
            }
        }

        /// <summary>
        /// Gets the product number of the printer.
        /// </summary>
        /// <value>
        /// The product number of the printer.
        /// </value>
        [XmlIgnore]
        public string ProductNumber
        {
            get
            {
                return this.productNumber;
            }

            protected set
            {
                this.productNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets the FW version.
        /// </summary>
        /// <value>
        /// The version of the FW.
        /// </value>
        [XmlIgnore]
        public string FWVersion
        {
            get
            {
                return this.firmwareVer;
            }

            set
            {
                this.firmwareVer = value;
            }
        }

        /// <summary>
        /// Gets or sets the network connection type of the printer, it can be IP or host name.
        /// </summary>
        [XmlElement("NetworkConnection")]
        public string NetworkConnection
        {
            get
            {
                return this.networkConnection;
            }

            set
            {
                this.networkConnection = value;
            }
        }

        /// <summary>
        /// Gets or sets the host name of the printer.
        /// </summary>
        [XmlElement("HostName")]
        public string HostName
        {
            get
            {
                return this.hostName;
            }

            set
            {
                this.hostName = value;
            }
        }

        /// <summary>
        /// Gets a printer connection formatted qualifier.
        /// </summary>
        [XmlIgnore]
        public string ConnectionString
        {
            get { return this.connectionString; }

            protected set { this.connectionString = value; }
        }

        /// <summary>
        /// Gets the Info Connection Type.
        /// </summary>
        [XmlIgnore]
        public ConnectionType InfoConnectionType
        {
            get { return this.infoConnectionType; }

            protected set { this.infoConnectionType = value; }
        }

        /// <summary>
        /// Gets the current connection status.
        /// </summary>
        [XmlIgnore]
        public ConnectionStatus CurrentConnectionStatus
        {
            get { return this.currentConnectionStatus; }

            protected set { this.currentConnectionStatus = value; }
        }

        /// <summary>
        /// Gets or sets the content of the printer.
        /// </summary>
        [XmlIgnore]
        public abstract string Content
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this printer is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this printer is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                this.isSelected = value;
            }
        }

        /// <summary>
        /// COMPARETO
        /// </summary>
        /// <param name="other">Another item of type DevicePrinter to compare</param>
        /// <returns>0 if equal, -1 if current is less than the other and 1 the other is less than current</returns>
        public int CompareTo(DevicePrinter other)
        {
            string driverNameToCompare = string.Empty;
            if (other != null)
            {
                driverNameToCompare = other.DriverName;
            }

            return string.Compare(this.DriverName, driverNameToCompare, StringComparison.CurrentCulture);
        }

        /// <summary>
        /// Evaluates if the object passed by parameter is the same. This method is overrided because is used to evaluate if the Drivers in the table has a Printer Pairing and show the correct message.
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>If the object is equal to this class</returns>
        public override bool Equals(object obj)
        {
            bool result = false;
            DevicePrinter item = obj as DevicePrinter;
            if (item != null)
            {
                result = this.CompareTo(item) == 0;
            }
            else
            {
                result = base.Equals(obj);
            }

            return result;
        }

        /// <summary>
        /// Gets the HashCode of this object.
        /// </summary>
        /// <returns>The HashCode generated by this object instance, from the driver name as <see cref="Equals"/> compares it.</returns>
        public override int GetHashCode()
        {
            return this.DriverName == null ? 0 : StringComparer.CurrentCulture.GetHashCode(this.DriverName);
        }

        /// <summary>
        /// Update all the connection info based on the passed source
        /// </summary>
        /// <param name="source">Source printer with the new connection data</param>
        public abstract void UpdateConnectionInfo(DevicePrinter source);
    }
}
