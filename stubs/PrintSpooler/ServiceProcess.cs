// Stand-in for the Windows Service Control Manager (System.ServiceProcess), which Mono leaves
// unimplemented: a service's status in the state in PRINT_SPOOLER_DIR (see SpoolerState.cs).
namespace System.ServiceProcess
{
    using System.Linq;
    using PrintSpooler;

    /// <summary>
    /// Status of a service.
    /// </summary>
    public enum ServiceControllerStatus
    {
        /// <summary>
        /// The service is stopped.
        /// </summary>
        Stopped = 1,

        /// <summary>
        /// The service is running.
        /// </summary>
        Running = 4
    }

    /// <summary>
    /// Controls a service.
    /// </summary>
    public class ServiceController
    {
        /// <summary>
        /// Gets or sets the service's name.
        /// </summary>
        public string ServiceName { get; set; }

        /// <summary>
        /// Gets the service's status, read from the state each time, Running until it is stopped.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get
            {
                string status = SpoolerState.Read("services", this.ServiceName).FirstOrDefault();
                return status == null ? ServiceControllerStatus.Running : (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), status);
            }
        }

        /// <summary>
        /// Starts the service.
        /// </summary>
        public void Start()
        {
            SpoolerState.Write("services", this.ServiceName, ServiceControllerStatus.Running.ToString());
        }

        /// <summary>
        /// Stops the service.
        /// </summary>
        public void Stop()
        {
            SpoolerState.Write("services", this.ServiceName, ServiceControllerStatus.Stopped.ToString());
        }

        /// <summary>
        /// Refreshes the status: nothing to do, as <see cref="Status"/> is always read anew.
        /// </summary>
        public void Refresh()
        {
        }

        /// <summary>
        /// Releases the controller.
        /// </summary>
        public void Close()
        {
        }
    }
}
