namespace Com.DorvoVan.Infrastructure.Discovery
{
    /// <summary>
    /// Type of connection of a printer, one for each printer.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// No connection type is known.
        /// </summary>
        Any,

        /// <summary>
        /// Connected by host name.
        /// </summary>
        HostName,

        /// <summary>
        /// Connected by IP address, v4 or v6.
        /// </summary>
        IP,

        /// <summary>
        /// Connected by USB.
        /// </summary>
        USB
    }
}
