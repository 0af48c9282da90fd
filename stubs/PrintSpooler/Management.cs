// Stand-in for the Windows print spooler's WMI classes (System.Management), which Mono leaves
// unimplemented: Win32_TCPIPPrinterPort and Win32_PrinterDriver, read from and written to the
// state in PRINT_SPOOLER_DIR (see SpoolerState.cs).
namespace System.Management
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using PrintSpooler;

    /// <summary>
    /// How <see cref="ManagementObject.Put(PutOptions)"/> writes an instance.
    /// </summary>
    public enum PutType
    {
        /// <summary>
        /// Updates the instance, or creates it when absent.
        /// </summary>
        UpdateOrCreate = 3
    }

    /// <summary>
    /// A WMI error.
    /// </summary>
    [Serializable]
    public class ManagementException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ManagementException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The path of a WMI namespace.
    /// </summary>
    public class ManagementPath
    {
        /// <summary>
        /// Gets the default namespace of this computer.
        /// </summary>
        public static ManagementPath DefaultPath { get; } = new ManagementPath();
    }

    /// <summary>
    /// A WMI namespace to query.
    /// </summary>
    public class ManagementScope
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementScope"/> class.
        /// </summary>
        /// <param name="path">The namespace.</param>
        public ManagementScope(ManagementPath path)
        {
        }

        /// <summary>
        /// Connects to the namespace: the local spooler's state is always at hand.
        /// </summary>
        public void Connect()
        {
        }
    }

    /// <summary>
    /// A WQL query.
    /// </summary>
    public class SelectQuery
    {
        /// <summary>
        /// Gets or sets the query text, "SELECT * FROM class".
        /// </summary>
        public string QueryString { get; set; }
    }

    /// <summary>
    /// Options of <see cref="ManagementObject.Put(PutOptions)"/>.
    /// </summary>
    public class PutOptions
    {
        /// <summary>
        /// Gets or sets how the instance is written.
        /// </summary>
        public PutType Type { get; set; }
    }

    /// <summary>
    /// An instance of a WMI class.
    /// </summary>
    public class ManagementObject
    {
        private readonly string className;

        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementObject"/> class.
        /// </summary>
        /// <param name="className">The WMI class.</param>
        internal ManagementObject(string className)
        {
            this.className = className;
        }

        /// <summary>
        /// Gets or sets a property, null when absent.
        /// </summary>
        /// <param name="propertyName">The property's name.</param>
        /// <returns>The value.</returns>
        public object this[string propertyName]
        {
            get
            {
                object value;
                this.properties.TryGetValue(propertyName, out value);
                return value;
            }

            set
            {
                this.properties[propertyName] = value;
            }
        }

        /// <summary>
        /// Saves the instance; only printer ports can be saved.
        /// </summary>
        /// <param name="options">How to save it.</param>
        public void Put(PutOptions options)
        {
            if (this.className != "Win32_TCPIPPrinterPort")
            {
                throw new ManagementException("Not supported: Put of " + this.className);
            }

            SpoolerState.Write("ports", (string)this["Name"], this.properties.Select(p => p.Key + "=" + p.Value).ToArray());
        }

        /// <summary>
        /// Reads a saved printer port.
        /// </summary>
        /// <param name="name">The port's name.</param>
        /// <returns>The port.</returns>
        internal static ManagementObject ReadPort(string name)
        {
            ManagementObject port = new ManagementObject("Win32_TCPIPPrinterPort");
            foreach (string line in SpoolerState.Read("ports", name))
            {
                string key = line.Substring(0, line.IndexOf('='));
                string value = line.Substring(key.Length + 1);
                port[key] = key == "SNMPEnabled" ? bool.Parse(value) : key == "PortNumber" || key == "Protocol" ? (object)uint.Parse(value) : value;
            }

            return port;
        }

        /// <summary>
        /// Reads an installed driver, named as WMI names it: "name,3,platform".
        /// </summary>
        /// <param name="name">The driver's name.</param>
        /// <returns>The driver.</returns>
        internal static ManagementObject ReadDriver(string name)
        {
            ManagementObject driver = new ManagementObject("Win32_PrinterDriver");
            driver["Name"] = name + ",3," + (Environment.Is64BitOperatingSystem ? "Windows x64" : "Windows NT x86");
            return driver;
        }
    }

    /// <summary>
    /// A WMI class, to create instances of.
    /// </summary>
    public class ManagementClass : IDisposable
    {
        private readonly string className;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementClass"/> class.
        /// </summary>
        /// <param name="path">The class's name.</param>
        public ManagementClass(string path)
        {
            this.className = path;
        }

        /// <summary>
        /// Creates a new, unsaved instance.
        /// </summary>
        /// <returns>The instance.</returns>
        public ManagementObject CreateInstance()
        {
            return new ManagementObject(this.className);
        }

        /// <summary>
        /// Releases the class.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The instances that a query found.
    /// </summary>
    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly ManagementObject[] objects;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementObjectCollection"/> class.
        /// </summary>
        /// <param name="objects">The instances.</param>
        internal ManagementObjectCollection(ManagementObject[] objects)
        {
            this.objects = objects;
        }

        /// <summary>
        /// Gets the number of instances.
        /// </summary>
        public int Count
        {
            get { return this.objects.Length; }
        }

        /// <summary>
        /// Enumerates the instances.
        /// </summary>
        /// <returns>The enumerator.</returns>
        public IEnumerator GetEnumerator()
        {
            return this.objects.GetEnumerator();
        }

        /// <summary>
        /// Releases the collection.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Runs a query in a scope.
    /// </summary>
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly SelectQuery query;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementObjectSearcher"/> class.
        /// </summary>
        /// <param name="scope">The namespace.</param>
        /// <param name="query">The query.</param>
        public ManagementObjectSearcher(ManagementScope scope, SelectQuery query)
        {
            this.query = query;
        }

        /// <summary>
        /// Runs the query, on the printer ports or the printer drivers.
        /// </summary>
        /// <returns>The instances found.</returns>
        public ManagementObjectCollection Get()
        {
            switch (this.query.QueryString)
            {
                case "SELECT * FROM Win32_TCPIPPrinterPort":
                    return new ManagementObjectCollection(SpoolerState.Names("ports").Select(ManagementObject.ReadPort).ToArray());
                case "SELECT * FROM Win32_PrinterDriver":
                    return new ManagementObjectCollection(SpoolerState.Names("drivers").Select(ManagementObject.ReadDriver).ToArray());
                default:
                    throw new ManagementException("Invalid query: " + this.query.QueryString);
            }
        }

        /// <summary>
        /// Releases the searcher.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
