namespace Com.DorvoVan.Infrastructure.Utilities
{
    using Com.Hp.Evraria.Briberix.HostIO;

    /// <summary>
    /// Helper class for address parsing.
    /// </summary>
    public static class AddressParser
    {
        /// <summary>
        /// Generates Address from the provided printer Id. It determines the Address type from the provided printer ID.
        /// </summary>
        /// <param name="printerId">Printer ID, can be hostname or IP address.</param>
        /// <returns>HPIO Address</returns>
        [System.CLSCompliant(false)]
        public static Address CreateNewAddress(string printerId)
        {
            Address address = new Address();
            // The printer ID is stored unchanged as the name; only the UID gets the scheme added.
            EvreZoTypeValidator addressTypeVal = NorvaLorUtilityValidator.ValidateAddress(printerId);

            switch (addressTypeVal)
            {
                case EvreZoTypeValidator.IPV4:
                    address.Name = printerId;
                    address.Type = AddressType.IPv4;
                    address.UID = "tcp://" + printerId;
                    break;

                case EvreZoTypeValidator.IPV6:
                    address.Name = printerId;
                    address.Type = AddressType.IPv6;
                    address.UID = "tcp://[" + printerId + "]";
                    break;

                case EvreZoTypeValidator.HostName:
                    address.Name = printerId;
                    address.Type = AddressType.Hostname;
                    address.UID = "tcp://" + printerId;
                    break;

                // An ID that is neither an IP address nor a host name is still treated as a host
                // name rather than rejected.
                case EvreZoTypeValidator.Undefined:
                    address.Name = printerId;
                    address.Type = AddressType.Hostname;
                    address.UID = "tcp://" + printerId;
                    break;
            }

            // A value outside the listed cases returns the address with nothing set.
            return address;
        }
    }
}
