/*
 * Checks two things: log entries are routed by logger name and level, and ServiceLocator returns
 * the latest registration for each service type. A log4net MemoryAppender collects every event
 * from the root configuration. The test then reads back TelneRioLogger entries under
 * "MELDEVEXLogger" and discovery entries under "HostIO".
 */
namespace Com.DorvoVan.Infrastructure.Tests
{
    using System;
    using System.Linq;
    using Com.DorvoVan.Infrastructure.Discovery;
    using Com.DorvoVan.Infrastructure.Services;
    using log4net.Appender;
    using log4net.Config;
    using log4net.Core;
    using Xunit;

    /// <summary>
    /// Logging and the service locator.
    /// </summary>
    public class ServicesTests : StandIns
    {
        [Fact]
        public void HostIOEntriesReachTheHostIOLoggerWithoutDebug()
        {
            MemoryAppender appender = new MemoryAppender();
            // Attaching the memory appender to the root logger captures events from every named
            // logger.
            BasicConfigurator.Configure(appender);

            TelneRioLogger.Logger.Info("installer started");
            DiscoveryManager discovery = new DiscoveryManager(new TrinityDiscovery(), new[] { "Model A" });
            discovery.DiscoverPrintersByIP("127.0.0.99");
            discovery.DiscoverPrintersByIP("127.0.0.2");

            LoggingEvent[] events = appender.GetEvents();
            Assert.Contains(events, e => e.LoggerName == "MELDEVEXLogger" && e.RenderedMessage == "installer started");
            LoggingEvent[] hostIO = events.Where(e => e.LoggerName == "HostIO").ToArray();
            // A lookup with no answer is logged as an error, and a successful one as info naming
            // the model.
            Assert.Contains(hostIO, e => e.Level == Level.Error && e.RenderedMessage == "GetPrinterInfo 127.0.0.99: no printer answers");
            Assert.Contains(hostIO, e => e.Level == Level.Info && e.RenderedMessage == "GetPrinterInfo 127.0.0.2: Model A");
            // No debug entries reach the HostIO logger.
            Assert.DoesNotContain(hostIO, e => e.Level == Level.Debug);
            // For this sequence of calls the number of HostIO errors must be exactly three.
            Assert.Equal(3, hostIO.Count(e => e.Level == Level.Error));
        }

        [Fact]
        public void ServiceLocatorGivesTheLastRegisteredService()
        {
            IServiceProvider first = new Provider();
            IServiceProvider second = new Provider();

            ServiceLocator.AddService<IServiceProvider>(first);
            Assert.Same(first, ServiceLocator.GetService<IServiceProvider>());
            ServiceLocator.AddService<IServiceProvider>(second);
            Assert.Same(second, ServiceLocator.GetService<IServiceProvider>());
            // A type that was never registered gives null instead of throwing.
            Assert.Null(ServiceLocator.GetService<IFormatProvider>());
        }

        private class Provider : IServiceProvider
        {
            public object GetService(Type serviceType)
            {
                return null;
            }
        }
    }
}
