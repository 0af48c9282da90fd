/*
 * Runs DiscoveryManager over TrinityDiscovery, checking three paths: queue discovery, network
 * discovery filtered by a list of supported models, and lookup of a single printer by address.
 * Results depend on the environment that the StandIns base class sets up. Queue discovery returns
 * every queue. Network and address discovery keep only printers whose model is supported, and give
 * null when no list or no answer is available.
 */
namespace Com.DorvoVan.Infrastructure.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using Com.DorvoVan.Infrastructure.Discovery;
    using Xunit;

    /// <summary>
    /// Discovery on the HostIO stand-in's devices file.
    /// </summary>
    public class DiscoveryTests : StandIns
    {
        /// <summary>
        /// The supported model list handed to the manager; where filtering applies, only printers
        /// with a model in it are kept.
        /// </summary>
        private static readonly string[] Supported = { "Model A", "Model B", "Model C" };

        [Fact]
        public void DiscoverPrintersQueuesGivesEveryQueue()
        {
            ICollection<DevicePrinter> queues = new DiscoveryManager(new TrinityDiscovery(), Supported).DiscoverPrintersQueues();

            // Queue discovery does not filter by the supported list: a class driver queue, a
            // remote queue and an unrelated printer are all returned, in discovery order.
            Assert.Equal(new[] { "Model A", "Class Driver", "Remote Queue", "Other Printer" }, queues.Select(q => q.Model));
        }

        [Fact]
        public void RunQueuesDiscoveryAsksClassDriverAndRemoteQueuesForTheProductName()
        {
            ICollection<DevicePrinter> queues = new TrinityDiscovery().RunQueuesDiscovery(Supported, new[] { "Class Driver" });

            // The class driver and remote queues are reported under the product name the device
            // gives, so they appear as supported models. The order follows the queues, as the
            // identifiers show, not the supported list.
            Assert.Equal(new[] { "Model A", "Model C", "Model B" }, queues.Select(q => q.Model));
            Assert.Equal(new[] { "QA1", "QC1", "QR1" }, queues.Select(q => q.Identifier));
        }

        [Fact]
        public void RunQueuesDiscoveryLeavesAClassDriverQueueOutWhenItsProductIsNotSupported()
        {
            ICollection<DevicePrinter> queues = new TrinityDiscovery().RunQueuesDiscovery(new[] { "Model A" }, new[] { "Class Driver" });

            Assert.Equal(new[] { "Model A" }, queues.Select(q => q.Model));
            // A null class driver list gives null rather than an empty collection.
            Assert.Null(new TrinityDiscovery().RunQueuesDiscovery(Supported, null));
        }

        [Fact]
        public void DiscoverPrintersByNetGivesTheSupportedPrinters()
        {
            ICollection<DevicePrinter> printers = new DiscoveryManager(new TrinityDiscovery(), new[] { "Model A", "Model B" }).DiscoverPrintersByNet();

            Assert.Equal(new[] { "Model A", "Model B" }, printers.Select(p => p.Model));
        }

        [Fact]
        public void DiscoverPrintersByNetWithNoSupportedPrinterIsEmpty()
        {
            // Network discovery gives an empty collection when nothing matches, but null when no
            // supported list was given.
            Assert.Empty(new DiscoveryManager(new TrinityDiscovery(), new[] { "Model Z" }).DiscoverPrintersByNet());
            Assert.Null(new DiscoveryManager(new TrinityDiscovery(), null).DiscoverPrintersByNet());
        }

        [Theory]
        [InlineData("127.0.0.2", "Model A", "IP (127.0.0.2)")]
        [InlineData("::1", "Model B", "IP (::1)")]
        [InlineData("localhost", "Model B", "localhost")]
        public void DiscoverPrintersByIPFindsASupportedPrinter(string printerId, string model, string connection)
        {
            DevicePrinter printer = new DiscoveryManager(new TrinityDiscovery(), Supported).DiscoverPrintersByIP(printerId);

            Assert.Equal(model, printer.Model);
            Assert.Equal(model + "(" + printerId + ")", printer.DriverName);
            Assert.True(printer.IsDriverlessPrinter);
            Assert.Equal(connection, printer.ConnectionString);
        }

        [Fact]
        public void DiscoverPrintersByIPGivesNullForNoAnswerOrAnUnsupportedModel()
        {
            DiscoveryManager manager = new DiscoveryManager(new TrinityDiscovery(), new[] { "Model A" });

            Assert.Null(manager.DiscoverPrintersByIP("127.0.0.99"));
            // One address gets no answer and the other answers with a model outside the one-entry
            // supported list; both give null.
            Assert.Null(manager.DiscoverPrintersByIP("127.0.0.3"));
        }
    }
}
