namespace Com.DorvoVan.Infrastructure.Example
{
    using System;
    using System.Linq;
    using System.Management;
    using Com.DorvoVan.Infrastructure.Application;
    using Com.DorvoVan.Infrastructure.Discovery;
    using Com.DorvoVan.Infrastructure.Services;
    using log4net.Appender;
    using log4net.Config;
    using log4net.Core;
    using log4net.Layout;

    /// <summary>
    /// Does an installer's part: discovers the printers and adds a TCP/IP queue for the one found by id.
    /// Usage: Example.exe printerId infPath driverName supportedModel...
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the example.
        /// </summary>
        /// <param name="args">The printer's IP or host name, the driver's inf path and name, then the supported models.</param>
        /// <returns>0 when the queue was added.</returns>
        public static int Main(string[] args)
        {
            BasicConfigurator.Configure(new ConsoleAppender { Layout = new SimpleLayout(), Threshold = Level.Warn });
            ServiceLocator.AddService<ILiteralStringLocator>(new Strings());
            DiscoveryManager discovery = new DiscoveryManager(new TrinityDiscovery(), args.Skip(3).ToList());

            foreach (DevicePrinter queue in discovery.DiscoverPrintersQueues())
            {
                Console.WriteLine("Queue: " + queue.DriverName + " (" + queue.Model + "), " + queue.ConnectionString);
            }

            foreach (DevicePrinter printer in discovery.DiscoverPrintersByNet())
            {
                Console.WriteLine("Network printer: " + printer.Model + ", " + printer.ConnectionString);
            }

            DevicePrinter found = discovery.DiscoverPrintersByIP(args[0]);
            if (found == null)
            {
                Console.WriteLine("No supported printer at " + args[0]);
                return 1;
            }

            Console.WriteLine("Found by id: " + found.DriverName + " at " + found.NetworkConnection);
            string queueName = new PrinterQueueManager().AddTcpIPPrinter(found.NetworkConnection, found.Model, args[1], args[2]);
            Console.WriteLine("Added queue: " + queueName);
            foreach (ManagementObject port in PrinterQueueManager.GetTcpIPPortsInfo())
            {
                Console.WriteLine("TCP/IP port: " + port["Name"] + ", " + port["HostAddress"] + ":" + port["PortNumber"]);
            }

            return queueName == null ? 1 : 0;
        }

        /// <summary>
        /// The installer's localized strings.
        /// </summary>
        private class Strings : ILiteralStringLocator
        {
            public string GetStringNames(string name)
            {
                return name == "litNumberOfCopies" ? " ({0})" : name;
            }
        }
    }
}
