namespace Com.DorvoVan.Infrastructure.Tests
{
    using System;
    using System.IO;
    using Xunit;

    /// <summary>
    /// Points the process at the stand-ins of stubs/: the HostIO devices file, a fresh print
    /// spooler folder and the rundll32 script on PATH.
    /// </summary>
    public abstract class StandIns
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StandIns"/> class, one for each test.
        /// </summary>
        protected StandIns()
        {
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs"));
            Environment.SetEnvironmentVariable("HOSTIO_DEVICES", Path.Combine(stubs, "HostIO/devices.xml"));
            this.SpoolerDir = Path.Combine(Path.GetTempPath(), "spooler-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PRINT_SPOOLER_DIR", this.SpoolerDir);
            string spooler = Path.Combine(stubs, "PrintSpooler");
            string path = Environment.GetEnvironmentVariable("PATH");
            if (!path.StartsWith(spooler, StringComparison.Ordinal))
            {
                Environment.SetEnvironmentVariable("PATH", spooler + Path.PathSeparator + path);
            }
        }

        /// <summary>
        /// Gets the print spooler folder of this test.
        /// </summary>
        protected string SpoolerDir { get; }
    }
}
