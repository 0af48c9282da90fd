namespace Com.DorvoVan.Infrastructure.Discovery
{
#if CODE_ANALYSIS
    using System.Diagnostics.CodeAnalysis;
#endif
    using System.Collections.Generic;

    /// <summary>
    /// Manager class to handle and collect resources independently of the printer model and providers
    /// </summary>
    public class DiscoveryManager
    {
        /// <summary>
        /// The new instance of the Discovery classes.
        /// </summary>
        private DiscoveryBase discovery;

        /// <summary>
        /// The supported SKUs names List to discover.
        /// </summary>
        private ICollection<string> modelsToDiscover;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoveryManager"/> class.
        /// </summary>
        /// <param name="discoveryObject">The value for discovery.</param>
        /// <param name="supportedSKUsList">The printer supported list.</param>
        public DiscoveryManager(DiscoveryBase discoveryObject, ICollection<string> supportedSKUsList)
        {
            this.InitializeModels(supportedSKUsList);

            this.discovery = discoveryObject;
        }

        /// <summary>
        /// Gets the models to discover.
        /// </summary>
        public ICollection<string> ModelsToDiscover
        {
            get
            {
                return this.modelsToDiscover;
            }
        }

        /// <summary>
        /// Gets or sets the discovery object.
        /// </summary>
        protected DiscoveryBase Discovery
        {
            get { return this.discovery; }
            set { this.discovery = value; }
        }

        /// <summary>
        /// Discovers the printers queues.
        /// </summary>
        /// <returns>Found printers.</returns>
        public ICollection<DevicePrinter> DiscoverPrintersQueues()
        {
            return this.Discovery.RunQueuesDiscovery();
        }

        /// <summary>
        /// Discovers the printers by net.
        /// </summary>
        /// <returns>Printers found in net discovery.</returns>
        public ICollection<DevicePrinter> DiscoverPrintersByNet()
        {
            return this.Discovery.RunNetDiscovery(this.modelsToDiscover);
        }

        /// <summary>
        /// Discovers the printers by id (IP or Host Name)
        /// </summary>
        /// <param name="printerId">Printer ID</param>
        /// <returns>Printers found in IP or Host name droscovery</returns>
        public DevicePrinter DiscoverPrintersByIP(string printerId)
        {
            return this.Discovery.RunIPDiscovery(this.modelsToDiscover, printerId);
        }

        /// <summary>
        /// Initilizes the possible model that need to be discovered.
        /// </summary>
        /// <param name="supportedSKUsList">List of model to discover
        /// Only this class should set the internal variable, since it is build
        /// in the constructor</param>
        private void InitializeModels(ICollection<string> supportedSKUsList)
        {
            this.modelsToDiscover = supportedSKUsList;
        }
    }
}
