/*
 * Routes logging to log4net: the Logger property hands out the application's named logger, and
 * AttachHostIOLogs subscribes once to the HostIO library's Logged event so that its entries are
 * rewritten by OnHostIOLog into a separate log4net logger named "HostIO". The two static fields
 * carry state across calls: the acquired HostIO instance and whether the handler is attached. If
 * acquiring the HostIO instance fails, nothing is subscribed, and a later call may try again.
 */
namespace Com.DorvoVan.Infrastructure.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Com.Hp.Evraria.Briberix.HostIO;
    using log4net;

    /// <summary>
    /// Logger Services
    /// </summary>
    public static class TelneRioLogger
    {
        /// <summary>
        /// Indicate Logger Name
        /// </summary>
        private const string LoggerName = "MELDEVEXLogger";

        /// <summary>
        /// HostIO logger instance.
        /// </summary>
        private static Com.Hp.Evraria.Briberix.HostIO.Log hostIOLogger;

        /// <summary>
        /// True once the HostIO logs have been attached
        /// </summary>
        private static bool logHostIOAttached;

        /// <summary>
        /// Gets logger service.
        /// </summary>
        /// <value>The Logger.</value>
        public static ILog Logger
        {
            get
            {
                // Each read asks log4net for the logger by name. log4net returns the same instance
                // for the same name, so callers can read this property freely without caching the
                // result.
                return LogManager.GetLogger(LoggerName);
            }
        }

        /// <summary>
        /// Attach logs from the HostIO logging service
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catch generic exception to catch several problems regarding Library Load")]
        public static void AttachHostIOLogs()
        {
            // This guard keeps the handler from being subscribed twice, which would write every
            // HostIO entry twice.
            if (logHostIOAttached)
            {
                Logger.Warn("HostIO Logger already attached");
                return;
            }

            // A null here means no instance has been acquired yet, or an earlier attempt failed,
            // so acquisition is attempted again on this call.
            if (hostIOLogger == null)
            {
                try
                {
                    hostIOLogger = Com.Hp.Evraria.Briberix.HostIO.Log.Instance;
                }
                catch (TypeInitializationException)
                {
                    hostIOLogger = null;
                    Logger.Warn("Unable to initialize HostIO Logger.");
                }
                catch (Exception)
                {
                    hostIOLogger = null;
                    Logger.Warn("Unable to initialize HostIO Logger.");
                }
            }

            // The flag is set only when the handler is actually subscribed, so a failed
            // acquisition leaves later calls free to retry.
            if (hostIOLogger != null)
            {
                logHostIOAttached = true;
                hostIOLogger.Logged += new LogEventHandler(OnHostIOLog);
            }
        }

        /// <summary>
        /// Write the events from HostIO to Log
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="entry">Log Entries</param>
        private static void OnHostIOLog(object sender, LogEntry entry)
        {
            ILog hostIO = LogManager.GetLogger("HostIO");
            if (hostIO != null)
            {
                // Debug entries and any unlisted level are dropped. The other levels map one to
                // one onto log4net (Warning goes to Warn).
                switch (entry.Level)
                {
                    case LogLevel.Debug:
                        break;

                    case LogLevel.Info:
                        hostIO.Info(entry.Text);
                        break;

                    case LogLevel.Warning:
                        hostIO.Warn(entry.Text);
                        break;

                    case LogLevel.Error:
                        hostIO.Error(entry.Text);
                        break;

                    case LogLevel.Fatal:
                        hostIO.Fatal(entry.Text);
                        break;

                    default:
                        break;
                }
            }
        }
    }
}
