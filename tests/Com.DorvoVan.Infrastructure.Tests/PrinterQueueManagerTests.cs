/*
 * Exercises PrinterQueueManager on the print spooler. Queues are added over a raw TCP/IP port or a
 * file port, then checked and deleted by exact name, along with their drivers, including a delete
 * that stops and restarts the Spooler service. The constructor registers an ILiteralStringLocator
 * whose "litNumberOfCopies" text, " ({0})", gives a repeated queue name such as "Office (1)".
 * Stopping the Spooler through ServiceController makes the queue and driver-use checks answer
 * false.
 */
namespace Com.DorvoVan.Infrastructure.Tests
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Management;
    using System.ServiceProcess;
    using Com.DorvoVan.Infrastructure.Application;
    using Com.DorvoVan.Infrastructure.Services;
    using Xunit;

    /// <summary>
    /// Printer queues, ports and drivers on the print spooler stand-in.
    /// </summary>
    public class PrinterQueueManagerTests : StandIns
    {
        /// <summary>
        /// The driver INF path passed to every install; the tests never read the file themselves.
        /// </summary>
        private const string Inf = @"C:\Drivers\modela.inf";

        /// <summary>
        /// Each test gets a fresh manager, because xUnit creates a new instance of the class for
        /// each test.
        /// </summary>
        private readonly PrinterQueueManager manager = new PrinterQueueManager();

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterQueueManagerTests"/> class, with
        /// the installer's localized strings registered.
        /// </summary>
        public PrinterQueueManagerTests()
        {
            // Registered on each construction so that queue naming finds the copies pattern;
            // ServiceLocator keeps the last registration.
            ServiceLocator.AddService<ILiteralStringLocator>(new Copies());
        }

        [Fact]
        public void GetTcpIPPortsInfoListsTheRawPortThatAddTcpIPPrinterMade()
        {
            this.manager.AddTcpIPPrinter("127.0.0.5", "Office", Inf, "Model A Driver");

            ManagementObject port = PrinterQueueManager.GetTcpIPPortsInfo().Cast<ManagementObject>().Single();
            // The port takes the printer address as both its name and its host address.
            Assert.Equal("127.0.0.5", port["Name"]);
            Assert.Equal("127.0.0.5", port["HostAddress"]);
            Assert.Equal(9100u, port["PortNumber"]);
            Assert.Equal(1u, port["Protocol"]);
        }

        [Fact]
        public void ExistPrinterQueueTellsAnInstalledQueue()
        {
            this.manager.AddFilePrinter("Office", Inf, "Model A Driver");

            Assert.True(PrinterQueueManager.ExistPrinterQueue("Office"));
            Assert.True(PrinterQueueManager.ExistPrinterQueueWithRetries("Office"));
            // Queue names are matched exactly, so the same name in a different case is not found.
            Assert.False(PrinterQueueManager.ExistPrinterQueue("office"));

            // With the spooler stopped no queue can be listed, so even the installed queue is
            // reported missing.
            new ServiceController { ServiceName = "Spooler" }.Stop();
            Assert.False(PrinterQueueManager.ExistPrinterQueue("Office"));
        }

        [Fact]
        public void AddTcpIPPrinterNumbersATakenPortAndQueueName()
        {
            Assert.Equal("Office", this.manager.AddTcpIPPrinter("127.0.0.5", "Office", Inf, "Model A Driver"));
            // A second install with the same address and name numbers both. The port gets "_1"
            // appended, and the queue name takes the " ({0})" pattern, giving "Office (1)".
            Assert.Equal("Office (1)", this.manager.AddTcpIPPrinter("127.0.0.5", "Office", Inf, "Model A Driver"));

            string[] ports = PrinterQueueManager.GetTcpIPPortsInfo().Cast<ManagementObject>().Select(p => (string)p["Name"]).ToArray();
            Assert.Equal(new[] { "127.0.0.5", "127.0.0.5_1" }, ports);
            Assert.True(PrinterQueueManager.ExistPrinterQueue("Office (1)"));
        }

        [Fact]
        public void AddFilePrinterMakesNoTcpIPPort()
        {
            Assert.Equal("Office", this.manager.AddFilePrinter("Office", Inf, "Model A Driver"));

            Assert.True(PrinterQueueManager.ExistPrinterQueue("Office"));
            // A file printer installs a queue only and leaves the TCP/IP port list empty.
            Assert.Equal(0, PrinterQueueManager.GetTcpIPPortsInfo().Count);
        }

        [Fact]
        public void UpdateDriverRunsOnlyForAnInstalledDriver()
        {
            this.manager.AddFilePrinter("Office", Inf, "Model A Driver");

            Assert.True(this.manager.UpdateDriver("Model A Driver", Inf));
            // Updating a driver that is not installed returns false.
            Assert.False(this.manager.UpdateDriver("Model B Driver", Inf));
        }

        [Fact]
        public void DeleteQueuePrinterRemovesTheQueue()
        {
            this.manager.AddFilePrinter("Office", Inf, "Model A Driver");
            Stopwatch watch = Stopwatch.StartNew();

            Assert.True(this.manager.DeleteQueuePrinter("Office"));
            // The deletion must return within a minute, so any waiting for the queue to disappear
            // stays bounded.
            Assert.InRange(watch.Elapsed, TimeSpan.Zero, TimeSpan.FromMinutes(1));
            Assert.False(PrinterQueueManager.ExistPrinterQueue("Office"));
        }

        [Fact]
        public void ExistDriverAndIsDriverInUseFollowTheQueues()
        {
            this.manager.AddFilePrinter("Office", Inf, "Model A Driver");

            Assert.True(this.manager.ExistDriver("Model A Driver"));
            // Drivers are matched by their full name, so the model name alone does not match.
            Assert.False(this.manager.ExistDriver("Model A"));
            Assert.True(this.manager.IsDriverInUse("Model A Driver"));
            Assert.False(this.manager.IsDriverInUse("Model B Driver"));

            new ServiceController { ServiceName = "Spooler" }.Stop();
            // Driver use is read from the queues, so with the spooler stopped the driver is no
            // longer seen as in use.
            Assert.False(this.manager.IsDriverInUse("Model A Driver"));
        }

        [Fact]
        public void DeletePrinterDriverWaitsUntilTheDriverIsGone()
        {
            this.manager.AddFilePrinter("Office", Inf, "Model A Driver");

            Assert.True(this.manager.DeletePrinterDriver("Model A Driver"));
            Assert.False(this.manager.ExistDriver("Model A Driver"));
            // Once the driver is deleted, the retrying check confirms it is gone.
            Assert.True(this.manager.CheckDriverDeletedWithRetries("Model A Driver"));
        }

        [Fact]
        public void DeletePrinterDriverStoppingSpoolerRestartsTheSpooler()
        {
            this.manager.AddFilePrinter("Office", Inf, "Model A Driver");

            Assert.True(this.manager.DeletePrinterDriverStoppingSpooler("Model A Driver"));
            Assert.False(this.manager.ExistDriver("Model A Driver"));
            // The spooler must be running again after the driver is deleted.
            Assert.Equal(ServiceControllerStatus.Running, new ServiceController { ServiceName = "Spooler" }.Status);
        }

        [Fact]
        public void EmptyOrNullNamesAreRefusedAtOnce()
        {
            // Each method answers false for an empty or null name.
            Assert.False(PrinterQueueManager.ExistPrinterQueue(string.Empty));
            Assert.False(PrinterQueueManager.ExistPrinterQueueWithRetries(null));
            Assert.False(this.manager.DeleteQueuePrinter(string.Empty));
            Assert.False(this.manager.ExistDriver(null));
            Assert.False(this.manager.CheckDriverDeletedWithRetries(string.Empty));
            Assert.False(this.manager.DeletePrinterDriver(null));
            Assert.False(this.manager.DeletePrinterDriverStoppingSpooler(string.Empty));
        }

        /// <summary>
        /// The installer's localized strings.
        /// </summary>
        private class Copies : ILiteralStringLocator
        {
            public string GetStringNames(string name)
            {
                // Only the copies key gets a pattern; any other key comes back as its own name.
                return name == "litNumberOfCopies" ? " ({0})" : name;
            }
        }
    }
}
