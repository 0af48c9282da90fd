namespace Com.DorvoVan.Infrastructure.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Com.DorvoVan.Infrastructure.Services;

    /// <summary>
    /// This class allows to get the system environment
    /// </summary>
    public static class ArchitectureOS
    {
        /// <summary>
        /// Gets the correct architecture value, x86 / x64
        /// </summary>
        /// <value>
        /// The Architecture Value
        /// </value>
        public static string ArchitectureValue
        {
            get
            {
                if (!Is64Architecture())
                {
                    return "x86";
                }
                else
                {
                    return "x64";
                }
            }
        }

        /// <summary>
        /// This method allows to obtain Architecture Value, 32 or 64
        /// </summary>
        /// <returns>True if is 64 bits architecture, else False</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1302:DoNotHardcodeLocaleSpecificStrings", MessageId = "SYSTEM32", Justification = "Is necessary to ask if the folder contains.")]
        public static bool Is64Architecture()
        {
            bool result = false;

            // On 64-bit Windows the SystemX86 folder is SysWOW64, while on 32-bit Windows it is
            // System32 itself, so the folder name shows the OS bitness whatever the process
            // bitness is.
            if (!Environment.GetFolderPath(Environment.SpecialFolder.SystemX86).ToUpper(CultureInfo.InvariantCulture).Contains("SYSTEM32"))
            {
                TelneRioLogger.Logger.Info("ArchitectureOS:Is64Architecture() ---> This system has a 64-bits OS.");
                result = true;
            }
            else
            {
                TelneRioLogger.Logger.Info("ArchitectureOS:Is64Architecture() ---> This system has a 32-bits OS.");
            }

            return result;
        }
    }
}
