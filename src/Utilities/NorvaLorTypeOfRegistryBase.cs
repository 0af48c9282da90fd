namespace Com.DorvoVan.Infrastructure.Utilities
{
    /// <summary>
    /// Base keys of the Windows registry.
    /// </summary>
    public enum NorvaLorTypeOfRegistryBase
    {
        /// <summary>
        /// HKEY_CLASSES_ROOT.
        /// </summary>
        HKeyClassesRoot,

        /// <summary>
        /// HKEY_CURRENT_CONFIG.
        /// </summary>
        HKeyCurrentConfig,

        /// <summary>
        /// HKEY_CURRENT_USER.
        /// </summary>
        HKeyCurrentUser,

        /// <summary>
        /// HKEY_LOCAL_MACHINE.
        /// </summary>
        HKeyLocalMachine,

        /// <summary>
        /// HKEY_USERS.
        /// </summary>
        HKeyUsers
    }
}
