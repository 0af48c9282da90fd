// Stand-in for the Windows print spooler: the one state that the System.Management,
// System.Printing and System.ServiceProcess stand-ins and the rundll32 script share. It lives in
// the folder named by PRINT_SPOOLER_DIR (a folder under the temp folder when unset):
//   queues/NAME   the queue's driver, then its port, a line each
//   drivers/NAME  the driver's inf path
//   ports/NAME    the port's properties, a Key=Value line each
//   services/NAME the service's status, Running when absent
namespace PrintSpooler
{
    using System;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// The print spooler's state on disk.
    /// </summary>
    internal static class SpoolerState
    {
        /// <summary>
        /// Gets the folder of one kind of item, creating it when missing.
        /// </summary>
        /// <param name="kind">queues, drivers, ports or services.</param>
        /// <returns>The folder's path.</returns>
        internal static string Folder(string kind)
        {
            string root = Environment.GetEnvironmentVariable("PRINT_SPOOLER_DIR");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Path.GetTempPath(), "print-spooler");
            }

            return Directory.CreateDirectory(Path.Combine(root, kind)).FullName;
        }

        /// <summary>
        /// Gets the names of the items of one kind.
        /// </summary>
        /// <param name="kind">queues, drivers, ports or services.</param>
        /// <returns>The names, sorted.</returns>
        internal static string[] Names(string kind)
        {
            return Directory.GetFiles(Folder(kind)).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// Reads the lines of one item, none when it is absent.
        /// </summary>
        /// <param name="kind">queues, drivers, ports or services.</param>
        /// <param name="name">The item's name.</param>
        /// <returns>The lines.</returns>
        internal static string[] Read(string kind, string name)
        {
            string path = Path.Combine(Folder(kind), name);
            return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }

        /// <summary>
        /// Writes the lines of one item, replacing it whole.
        /// </summary>
        /// <param name="kind">queues, drivers, ports or services.</param>
        /// <param name="name">The item's name.</param>
        /// <param name="lines">The lines.</param>
        internal static void Write(string kind, string name, params string[] lines)
        {
            File.WriteAllLines(Path.Combine(Folder(kind), name), lines);
        }
    }
}
