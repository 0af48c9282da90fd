// Stand-in for the Windows print spooler's queues (System.Printing), which Mono lacks: the queues
// in the state in PRINT_SPOOLER_DIR (see SpoolerState.cs).
namespace System.Printing
{
    using System.Collections;
    using System.Linq;
    using PrintSpooler;

    /// <summary>
    /// A printer driver.
    /// </summary>
    public class PrintDriver
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrintDriver"/> class.
        /// </summary>
        /// <param name="name">The driver's name.</param>
        internal PrintDriver(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Gets the driver's name.
        /// </summary>
        public string Name { get; }
    }

    /// <summary>
    /// A print queue.
    /// </summary>
    public class PrintQueue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrintQueue"/> class.
        /// </summary>
        /// <param name="name">The queue's name.</param>
        internal PrintQueue(string name)
        {
            this.Name = name;
            this.QueueDriver = new PrintDriver(SpoolerState.Read("queues", name).FirstOrDefault());
        }

        /// <summary>
        /// Gets the queue's name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the queue's driver.
        /// </summary>
        public PrintDriver QueueDriver { get; }
    }

    /// <summary>
    /// The print queues of a print server.
    /// </summary>
    public class PrintQueueCollection : IEnumerable, IDisposable
    {
        private readonly PrintQueue[] queues = SpoolerState.Names("queues").Select(n => new PrintQueue(n)).ToArray();

        /// <summary>
        /// Enumerates the queues.
        /// </summary>
        /// <returns>The enumerator.</returns>
        public IEnumerator GetEnumerator()
        {
            return this.queues.GetEnumerator();
        }

        /// <summary>
        /// Releases the collection.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The print server of this computer.
    /// </summary>
    public class LocalPrintServer : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocalPrintServer"/> class, which needs the
        /// Spooler service to be running.
        /// </summary>
        public LocalPrintServer()
        {
            if (new ServiceProcess.ServiceController { ServiceName = "Spooler" }.Status != ServiceProcess.ServiceControllerStatus.Running)
            {
                throw new InvalidOperationException("The Spooler service is not running.");
            }
        }

        /// <summary>
        /// Gets the print queues.
        /// </summary>
        /// <returns>The queues, as they are now.</returns>
        public PrintQueueCollection GetPrintQueues()
        {
            return new PrintQueueCollection();
        }

        /// <summary>
        /// Releases the server.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
