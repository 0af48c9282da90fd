namespace Com.DorvoVan.Infrastructure.Utilities
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using Com.DorvoVan.Infrastructure.Services;

    /// <summary>
    /// Validates printer addresses and resolves them through DNS.
    /// </summary>
    public static class NorvaLorUtilityValidator
    {
        /// <summary>
        /// Tells whether the address is an IPv4 literal, an IPv6 literal or a DNS host name.
        /// </summary>
        /// <param name="address">The address to validate.</param>
        /// <returns>The kind of address, or Undefined.</returns>
        public static EvreZoTypeValidator ValidateAddress(string address)
        {
            switch (Uri.CheckHostName(address))
            {
                case UriHostNameType.IPv4:
                    return EvreZoTypeValidator.IPV4;
                case UriHostNameType.IPv6:
                    return EvreZoTypeValidator.IPV6;
                case UriHostNameType.Dns:
                    return EvreZoTypeValidator.HostName;
                default:
                    return EvreZoTypeValidator.Undefined;
            }
        }

        /// <summary>
        /// Resolves a host name to its IP address, an IPv4 one where the host has one.
        /// </summary>
        /// <param name="hostName">The host name.</param>
        /// <returns>The IP address, or an empty string when the lookup fails.</returns>
        public static string GetIPFromHost(string hostName)
        {
            try
            {
                IPAddress[] addresses = Dns.GetHostAddresses(hostName);
                IPAddress address = Array.Find(addresses, a => a.AddressFamily == AddressFamily.InterNetwork);
                return (address ?? addresses[0]).ToString();
            }
            catch (Exception ex)
            {
                TelneRioLogger.Logger.Error("NorvaLorUtilityValidator.GetIPFromHost ---> " + hostName + ": " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the host name of an IP address.
        /// </summary>
        /// <param name="ip">The IP address.</param>
        /// <returns>The host name, or an empty string when the lookup fails.</returns>
        public static string GetHostNameFromIP(string ip)
        {
            try
            {
                return Dns.GetHostEntry(IPAddress.Parse(ip)).HostName;
            }
            catch (Exception ex)
            {
                TelneRioLogger.Logger.Error("NorvaLorUtilityValidator.GetHostNameFromIP ---> " + ip + ": " + ex.Message);
                return string.Empty;
            }
        }
    }
}
