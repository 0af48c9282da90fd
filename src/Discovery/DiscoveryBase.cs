namespace Com.DorvoVan.Infrastructure.Discovery
{
#if CODE_ANALYSIS
    using System.Diagnostics.CodeAnalysis;
#endif
    using System.Collections.Generic;

    /// <summary>
    /// BASE back-end OOAD class to handle and collect resources independently of the printer model
    /// </summary>
    public abstract class DiscoveryBase
    {
        /// <summary>
        /// Runs Queues base Discovery.
        /// </summary>
        /// <returns>Found Discovered Printers.</returns>
        public abstract ICollection<DevicePrinter> RunQueuesDiscovery();

        /// <summary>
        /// Runs the queues discovery.
        /// </summary>
        /// <param name="printerSupportedList">The printer supported list.</param>
        /// <param name="printerClassDriverList">The printer class driver list.</param>
        /// <returns>Found Discovered Printers.</returns>
        public abstract ICollection<DevicePrinter> RunQueuesDiscovery(ICollection<string> printerSupportedList, ICollection<string> printerClassDriverList);

        /// <summary>
        /// Runs the net discovery.
        /// </summary>
        /// <param name="printerSupportedList">The printer supported list.</param>
        /// <returns>Found Discovered Printers.</returns>
        public abstract ICollection<DevicePrinter> RunNetDiscovery(ICollection<string> printerSupportedList);

        /// <summary>
        /// Runs the IP discovery.
        /// </summary>
        /// <param name="printerSupportedList">The printer supported list.</param>
        /// <param name="printerId">The printer ip.</param>
        /// <returns>Found Discovered Printers.</returns>
        public abstract DevicePrinter RunIPDiscovery(ICollection<string> printerSupportedList, string printerId);
    }
}
