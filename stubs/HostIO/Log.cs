// Stand-in for the printer vendor's HostIO library (not served by any registry): its log.
namespace Com.Hp.Evraria.Briberix.HostIO
{
    /// <summary>
    /// Handles a log entry of the library.
    /// </summary>
    /// <param name="sender">The log.</param>
    /// <param name="entry">The entry.</param>
    public delegate void LogEventHandler(object sender, LogEntry entry);

    /// <summary>
    /// Levels of a log entry.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Debug detail.
        /// </summary>
        Debug,

        /// <summary>
        /// Information.
        /// </summary>
        Info,

        /// <summary>
        /// A warning.
        /// </summary>
        Warning,

        /// <summary>
        /// An error.
        /// </summary>
        Error,

        /// <summary>
        /// A fatal error.
        /// </summary>
        Fatal
    }

    /// <summary>
    /// One log entry of the library.
    /// </summary>
    public class LogEntry
    {
        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        public LogLevel Level { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text { get; set; }
    }

    /// <summary>
    /// The library's log, which raises <see cref="Logged"/> for every entry its operations write.
    /// </summary>
    public sealed class Log
    {
        private static readonly Log TheInstance = new Log();

        private Log()
        {
        }

        /// <summary>
        /// Raised for every entry written.
        /// </summary>
        public event LogEventHandler Logged;

        /// <summary>
        /// Gets the one log of the library.
        /// </summary>
        public static Log Instance
        {
            get { return TheInstance; }
        }

        /// <summary>
        /// Writes an entry.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="text">The text.</param>
        internal static void Write(LogLevel level, string text)
        {
            LogEventHandler handler = TheInstance.Logged;
            if (handler != null)
            {
                handler(TheInstance, new LogEntry { Level = level, Text = text });
            }
        }
    }
}
