namespace Com.DorvoVan.Infrastructure.Utilities
{
    /// <summary>
    /// Kinds of printer address that <see cref="NorvaLorUtilityValidator.ValidateAddress"/> tells apart.
    /// </summary>
    public enum EvreZoTypeValidator
    {
        /// <summary>
        /// An IPv4 address.
        /// </summary>
        IPV4,

        /// <summary>
        /// An IPv6 address.
        /// </summary>
        IPV6,

        /// <summary>
        /// A DNS host name.
        /// </summary>
        HostName,

        /// <summary>
        /// Neither an address nor a host name.
        /// </summary>
        Undefined
    }
}
