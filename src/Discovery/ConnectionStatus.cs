namespace Com.DorvoVan.Infrastructure.Discovery
{
    /// <summary>
    /// Connection status of a printer.
    /// </summary>
    public enum ConnectionStatus
    {
        /// <summary>
        /// The printer is not ready to be connected.
        /// </summary>
        NotReady
    }
}
