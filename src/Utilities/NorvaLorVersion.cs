namespace Com.DorvoVan.Infrastructure.Utilities
{
    using System;
    using Com.DorvoVan.Infrastructure.Services;
    using Microsoft.Win32;

    /// <summary>
    /// NorvaLorVersion class
    /// </summary>
    public static class NorvaLorVersion
    {
        /// <summary>
        /// This method allows to get specific application version from Windows registry
        /// </summary>
        /// <param name="registryAppOrDriverVersionField">key for search AppVersion or DriverVersion</param>
        /// <param name="keyPath">key for search in particular registry path</param>
        /// <param name="baseKey">base key for windows registry</param>
        /// <param name="registryView">architecture for registry</param>
        /// <returns>string with the version Found</returns>
        public static string GetVersionFromRegistry(string registryAppOrDriverVersionField, string keyPath, NorvaLorTypeOfRegistryBase baseKey, RegistryView registryView)
        {
            string applicationVersion = string.Empty;

            try
            {
                // A missing key or value makes ReadRegisterEntry return null, and ToString then
                // throws; the catch turns this into an empty string.
                applicationVersion = NorvaLorModifyRegistry.ReadRegisterEntry(registryAppOrDriverVersionField, keyPath, baseKey, registryView).ToString();
            }
            catch (Exception)
            {
                TelneRioLogger.Logger.Info("NorvaLorVersion:GetVersion()  ---> The path does not exist or application version is null.");
            }

            return applicationVersion;
        }

        /// <summary>
        /// This method detects if there is a new version available to update to regarding to configuration file
        /// </summary>
        /// <param name="versionInstalled">Version Installed by Users</param>
        /// <param name="versionConfigFile">Version Available from web service or config file</param>
        /// <returns>true if new version aviable, false if there is no new version</returns>
        public static bool IsNewVersionAvailable(string versionInstalled, string versionConfigFile)
        {
            bool newVersionAvailable = false;

            // An empty or null version on either side means "no update", never an error.
            if (!string.IsNullOrEmpty(versionInstalled) && !string.IsNullOrEmpty(versionConfigFile))
            {
                Version appVersion = ParseVersion(versionInstalled);
                Version configVersion = ParseVersion(versionConfigFile);

                if (appVersion != null && appVersion.CompareTo(configVersion) < 0)
                {
                    newVersionAvailable = true;
                }
            }

            return newVersionAvailable;
        }

        /// <summary>
        /// Returns Version object from a string, returns null in other case
        /// Methods supports all the formats that ParseVersionexpects such as 14.1.59.1015 pr 15.6.0.447
        /// </summary>
        /// <param name="input">input string that represents a version EG: 14.1.59.1015 pr 15.6.0.447</param>
        /// <returns>Version object</returns>
        public static Version ParseVersion(string input)
        {
            // TryParse needs two to four numeric parts, so "15" or "15.a" fail and null is
            // returned.
            Version version = default(Version);

            if (Version.TryParse(input, out version))
            {
                string msg = "Input string '" + input + "' has been parsed to Version object successfully.";
                TelneRioLogger.Logger.Info("NorvaLorVersion:ParseVersion()  ---> " + msg);
            }
            else
            {
                string err = "Unable to determine the version from '" + input + "' string.";
                TelneRioLogger.Logger.Error("NorvaLorVersion:ParseVersion()  ---> " + err);
            }

            return version;
        }
    }
}
