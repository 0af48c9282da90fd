namespace Com.DorvoVan.Infrastructure.Utilities
{
    /// <summary>
    /// Units of disk size, in powers of 1024.
    /// </summary>
    public enum NorvaLorDiskUnit
    {
        /// <summary>
        /// Bytes.
        /// </summary>
        Bytes,

        /// <summary>
        /// Kilobytes.
        /// </summary>
        KB,

        /// <summary>
        /// Megabytes.
        /// </summary>
        MB,

        /// <summary>
        /// Gigabytes.
        /// </summary>
        GB,

        /// <summary>
        /// Terabytes.
        /// </summary>
        TB
    }
}
