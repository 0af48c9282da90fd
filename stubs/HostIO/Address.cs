// Stand-in for the printer vendor's HostIO library (not served by any registry): device addresses.
namespace Com.Hp.Evraria.Briberix.HostIO
{
    /// <summary>
    /// Kinds of device address.
    /// </summary>
    public enum AddressType
    {
        /// <summary>
        /// An IPv4 address.
        /// </summary>
        IPv4,

        /// <summary>
        /// An IPv6 address.
        /// </summary>
        IPv6,

        /// <summary>
        /// A private IPv6 address.
        /// </summary>
        IPv6_Private,

        /// <summary>
        /// A host name.
        /// </summary>
        Hostname,

        /// <summary>
        /// A USB printing port.
        /// </summary>
        UsbPrint,

        /// <summary>
        /// A remote queue reached through RPC.
        /// </summary>
        RPC
    }

    /// <summary>
    /// One address of a device.
    /// </summary>
    public class Address
    {
        /// <summary>
        /// Gets or sets the name: the IP, host name or port.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the kind of address.
        /// </summary>
        public AddressType Type { get; set; }

        /// <summary>
        /// Gets or sets the unique id, such as "tcp://127.0.0.1".
        /// </summary>
        public string UID { get; set; }
    }
}
