/*
 * Finds printers through HostIO discovery and turns the supported ones into DevicePrinterHostIO
 * objects for the DiscoveryManager. Queue and network discovery walk every device in every
 * returned group and keep a device only when its model exactly matches an entry of the supported
 * list. For queues bound to a generic class driver, or reached through an RPC address, the real
 * product name is first read from the printer through a validated Context and written over the
 * device's Model. IP discovery builds a one-address device from the given identifier and reads its
 * details the same way, with up to three attempts. Building an instance attaches the HostIO logs
 * to the installer log, so that happens before any discovery call.
 */
namespace Com.DorvoVan.Infrastructure.Discovery
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Security;
    using Com.DorvoVan.Infrastructure.Services;
    using Com.DorvoVan.Infrastructure.Utilities;
    using Discovery = Com.Hp.Evraria.Briberix.HostIO.Discovery;
    using DiscoveryProviders = Com.Hp.Evraria.Briberix.HostIO.Discovery.DiscoveryProviders;
    using DeviceGroupList = Com.Hp.Evraria.Briberix.HostIO.DeviceGroupList;
    using DeviceList = Com.Hp.Evraria.Briberix.HostIO.DeviceList;
    using Context = Com.Hp.Evraria.Briberix.HostIO.Context;
    using HostIO = Com.Hp.Evraria.Briberix.HostIO;

    /// <summary>
    /// Back-end framework to handle CUIB printers.
    /// </summary>
    public class TrinityDiscovery : DiscoveryBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TrinityDiscovery"/> class.
        /// </summary>
        public TrinityDiscovery()
        {
            // The HostIO logs are attached to the installer log.
            TelneRioLogger.AttachHostIOLogs();
        }

        /// <summary>
        /// Validates if the device is a remote printer.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>Wheater is a remote host name.</returns>
        [SecurityCritical]
        [CLSCompliant(false)]
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "http://social.msdn.microsoft.com/Forums/en-US/vstscode/thread/421ddb36-c097-45e0-a2b6-deb570dda638/")]
        public static bool IsARemotePrinter(HostIO.DeviceInfo device)
        {
            // Stays false for a null device or when no address has the RPC type; the scan stops at
            // the first RPC address, so for addresses [IPv4, RPC] it returns true on the second
            // one.
            bool result = false;
            if (device != null)
            {
                foreach (HostIO.Address address in device.AddressList)
                {
                    if (address.Type == HostIO.AddressType.RPC)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Wheater if is a remote printer
        /// </summary>
        /// <param name="device">Printer Object</param>
        /// <param name="remoteAddress">The address</param>
        /// <returns>Wheater if the printer has a remote address.</returns>
        [SecurityCritical]
        [CLSCompliant(false)]
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "http://social.msdn.microsoft.com/Forums/en-US/vstscode/thread/421ddb36-c097-45e0-a2b6-deb570dda638/")]
        public static bool IsARemotePrinter(HostIO.DeviceInfo device, out HostIO.Address remoteAddress)
        {
            // Same scan as the one-argument overload, but it also keeps the first RPC address it
            // finds so the caller can query the remote printer through it.
            bool result = false;
            HostIO.Address resultAddress = null;
            if (device != null)
            {
                foreach (HostIO.Address address in device.AddressList)
                {
                    if (address.Type == HostIO.AddressType.RPC)
                    {
                        result = true;
                        resultAddress = address;
                        break;
                    }
                }
            }

            // The out value is set on every path: null when the result is false, including for a
            // null device.
            remoteAddress = resultAddress;
            return result;
        }

        /// <summary>
        /// Checks the printer supported.
        /// </summary>
        /// <param name="printerSupportedList">The printer supported list.</param>
        /// <param name="printerName">Name of the printer.</param>
        /// <returns>True in case of printerName is supported. False in any other case.</returns>
        [SecurityCritical]
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "http://social.msdn.microsoft.com/Forums/en-US/vstscode/thread/421ddb36-c097-45e0-a2b6-deb570dda638/")]
        public static bool CheckPrinterSupported(ICollection<string> printerSupportedList, string printerName)
        {
            bool result = false;

            // A null list, a null name or an empty list gives false without scanning.
            if ((printerSupportedList != null) && (printerName != null) && printerSupportedList.Count != 0)
            {
                foreach (string model in printerSupportedList)
                {
                    // Matching is exact, case-sensitive string equality with no trimming, so
                    // "ModelA" does not match "modela" or "ModelA ".
                    if (model == printerName)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the name of the printer from generic driver.
        /// </summary>
        /// <param name="printerAddress">The name of the printer address.</param>
        /// <returns>The product name reported by the printer.</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "http://social.msdn.microsoft.com/Forums/en-US/vstscode/thread/421ddb36-c097-45e0-a2b6-deb570dda638/")]
        public static string GetPrinterNameFromGenericDriver(HostIO.Address printerAddress)
        {
            // A null address returns null, while a failed validation or three failed reads return
            // string.Empty; callers here test with IsNullOrEmpty, so both mean no name was found.
            if (printerAddress == null)
            {
                return null;
            }

            string result = string.Empty;

            // Nothing is read from the printer unless this context validates; otherwise the empty
            // result is returned.
            Context printerContext = new Context(printerAddress, "SNMPCapPrinter");
            if (printerContext.Validate())
            {
                // The product is 3,000,000, and it is applied to the context before the first
                // read.
                const long PrinterOperationTimeout = 10000 * 5 * 60;
                printerContext.SetTimeout(PrinterOperationTimeout);

                int retry = 0;
                bool wasError = false;
                HostIO.PrinterInfo printer = null;

                // Calls GetPrinterInfo at most three times and stops at the first non-null answer;
                // for answers null, null, info it makes three calls and returns the third answer's
                // ProductName, and for three nulls the result stays empty.
                do
                {
                    printer = printerContext.GetPrinterInfo();
                    if (printer == null)
                    {
                        wasError = true;
                    }
                    else
                    {
                        wasError = false;
                        result = printer.ProductName;
                    }

                    retry++;
                }
                while (wasError && retry < 3);
            }

            return result;
        }

        /// <summary>
        /// Method to run the queues discovery.
        /// </summary>
        /// <returns>The found printers.</returns>
        [SecurityCritical]
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "http://social.msdn.microsoft.com/Forums/en-US/vstscode/thread/421ddb36-c097-45e0-a2b6-deb570dda638/")]
        public override ICollection<DevicePrinter> RunQueuesDiscovery()
        {
            // Unfiltered: every device of every group, in group order, becomes a
            // DevicePrinterHostIO, whatever its model.
            DeviceGroupList devices = Discovery.GetDevices(DiscoveryProviders.Queues, false);
            Collection<DevicePrinter> printerCollection = new Collection<DevicePrinter>();

            foreach (DeviceList devicesList in devices.Groups)
            {
                foreach (HostIO.DeviceInfo element in devicesList.Devices)
                {
                    // The DevicePrinterHostIO constructor picks the preferential connection
                    // address and copies the display name, firmware version, model and serial
                    // number from the device.
                    DevicePrinter printer = new DevicePrinterHostIO(element);
                    printerCollection.Add(printer);
                }
            }

            return printerCollection;
        }

        /// <summary>
        /// Method to run the queues discovery.
        /// </summary>
        /// <param name="printerSupportedList">The printer supported list.</param>
        /// <param name="printerClassDriverList">The printer class driver list.</param>
        /// <returns>The found printers.</returns>
        [SecurityCritical]
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "http://social.msdn.microsoft.com/Forums/en-US/vstscode/thread/421ddb36-c097-45e0-a2b6-deb570dda638/")]
        public override ICollection<DevicePrinter> RunQueuesDiscovery(ICollection<string> printerSupportedList, ICollection<string> printerClassDriverList)
        {
            DeviceGroupList devices = Discovery.GetDevices(DiscoveryProviders.Queues, false);
            Collection<DevicePrinter> printerCollection = new Collection<DevicePrinter>();

            // Either list being null returns null rather than an empty collection, so callers must
            // check for null.
            if ((printerSupportedList == null) || (printerClassDriverList == null))
            {
                return null;
            }

            bool isPrinterSupported;
            foreach (DeviceList devicesList in devices.Groups)
            {
                foreach (HostIO.DeviceInfo element in devicesList.Devices)
                {
                    // A device can become supported by three checks in order: a name read through
                    // the generic class driver, its own reported Model, and a name read through
                    // its RPC address.
                    isPrinterSupported = false;
                    // For a class driver model the product name is read from the first address and
                    // overwrites element.Model, so the printer built below reports that name
                    // instead of the driver name.
                    if (printerClassDriverList.Contains(element.Model))
                    {
                        string printerName = GetPrinterNameFromGenericDriver(element.AddressList[0]);
                        if (!string.IsNullOrEmpty(printerName))
                        {
                            element.Model = printerName;
                            isPrinterSupported = CheckPrinterSupported(printerSupportedList, element.Model);
                        }
                    }

                    // When the name was replaced above, this tests the replaced name again;
                    // otherwise it tests the model the queue reported.
                    if (!isPrinterSupported)
                    {
                        isPrinterSupported = CheckPrinterSupported(printerSupportedList, element.Model);
                    }

                    if (!isPrinterSupported)
                    {
                        HostIO.Address remoteAddress = null;
                        // Only devices with an RPC address get this last chance; the name read
                        // through it replaces the Model the same way as for class drivers.
                        if (IsARemotePrinter(element, out remoteAddress))
                        {
                            string printerName = GetPrinterNameFromGenericDriver(remoteAddress);
                            if (!string.IsNullOrEmpty(printerName))
                            {
                                element.Model = printerName;
                                isPrinterSupported = CheckPrinterSupported(printerSupportedList, element.Model);
                            }
                        }
                    }

                    if (isPrinterSupported)
                    {
                        // Only devices that passed one of the checks are wrapped and returned.
                        DevicePrinter printer = new DevicePrinterHostIO(element);
                        printerCollection.Add(printer);
                    }
                }
            }

            return printerCollection;
        }

        /// <summary>
        /// Method to run the Network Discovery.
        /// </summary>
        /// <param name="printerSupportedList">The printer supported list.</param>
        /// <returns>The found printers.</returns>
        [SecurityCritical]
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "http://social.msdn.microsoft.com/Forums/en-US/vstscode/thread/421ddb36-c097-45e0-a2b6-deb570dda638/")]
        public override ICollection<DevicePrinter> RunNetDiscovery(ICollection<string> printerSupportedList)
        {
            TelneRioLogger.Logger.Debug("<RunNetDiscovery> BEGIN");
            // A null supported list returns null and is logged as an error, with no network
            // discovery.
            if (printerSupportedList == null)
            {
                TelneRioLogger.Logger.Error("<RunNetDiscovery> printerSupportedList is NULL");
                return null;
            }

            int discoveredItems = 0;
            int retry = 0;

            Collection<DevicePrinter> printerCollection = new Collection<DevicePrinter>();
            DeviceGroupList devices = null;

            // The whole network discovery is repeated only while nothing supported was found, for
            // at most two passes; the collection is still empty whenever a second pass starts, so
            // no printer is added twice by the loop.
            while ((discoveredItems == 0) && retry < 2)
            {
                devices = Discovery.GetDevices(DiscoveryProviders.Net, false);
                foreach (DeviceList devicesList in devices.Groups)
                {
                    foreach (HostIO.DeviceInfo element in devicesList.Devices)
                    {
                        // Unlike queue discovery, no name is read from the printer here; only the
                        // model the network provider reported is compared.
                        bool isPrinterSupported = CheckPrinterSupported(printerSupportedList, element.Model);
                        if (isPrinterSupported)
                        {
                            DevicePrinter printer = new DevicePrinterHostIO(element);
                            printerCollection.Add(printer);
                        }
                    }
                }

                discoveredItems = printerCollection.Count;

                // Incremented before logging, so the first pass is logged as retry 1.
                retry++;

                if (discoveredItems == 0)
                {
                    TelneRioLogger.Logger.Debug("<RunNetDiscovery> Do not find any supported printer in Retry: " + retry.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    TelneRioLogger.Logger.Debug("<RunNetDiscovery> has found " + discoveredItems + "supported printerd in Retry: " + retry.ToString(CultureInfo.InvariantCulture));
                }
            }

            TelneRioLogger.Logger.Debug("<RunNetDiscovery> END");
            // Returns an empty collection, not null, when both passes found nothing supported.
            return printerCollection;
        }

        /// <summary>
        /// Method to get the printer by given IP.
        /// </summary>
        /// <param name="printerSupportedList">The printer supported list.</param>
        /// <param name="printerId">The printer ip.</param>
        /// <returns>The found printers.</returns>
        [SecurityCritical]
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "http://social.msdn.microsoft.com/Forums/en-US/vstscode/thread/421ddb36-c097-45e0-a2b6-deb570dda638/")]
        public override DevicePrinter RunIPDiscovery(ICollection<string> printerSupportedList, string printerId)
        {
            // Null arguments return null without touching the network.
            if ((printerSupportedList == null) || (printerId == null))
            {
                return null;
            }

            DevicePrinter printer = null;
            // The identifier is parsed into a single HostIO address, and the new DeviceInfo holds
            // only that address, so AddressList[0] below is that address.
            HostIO.Address address = AddressParser.CreateNewAddress(printerId);

            Collection<HostIO.Address> addressCollection = new Collection<HostIO.Address>();
            addressCollection.Add(address);

            HostIO.DeviceInfo deviceInfo = new HostIO.DeviceInfo(addressCollection);

            Context printerContext = new Context(deviceInfo.AddressList[0], "SNMPCapPrinter");
            // A context that does not validate ends the lookup with null and an error log.
            if (!printerContext.Validate())
            {
                TelneRioLogger.Logger.Error("<RunIPDiscovery> Creating Context in Discovery by IP ");
                return null;
            }

            // Same timeout value as in GetPrinterNameFromGenericDriver, set before any read.
            const long PrinterOperationTimeout = 10000 * 5 * 60;
            printerContext.SetTimeout(PrinterOperationTimeout);
            TelneRioLogger.Logger.Debug("<RunIPDiscovery> Updating information for: " + printerId + "  --  " + DateTime.Now.ToString());

            int retry = 0;
            bool wasError = false;
            HostIO.PrinterInfo printerInfo = null;

            // Up to three reads with retry 0, 1 and 2; the first is logged as debug, and each
            // later one as an error because it only runs after a failed read.
            do
            {
                if (retry == 0)
                {
                    TelneRioLogger.Logger.Debug("<RunIPDiscovery> calling GetPrinterInfo information for " + printerId + "  Retry--->" + retry.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    TelneRioLogger.Logger.Error("<RunIPDiscovery> FAIL calling GetPrinterInfo information for " + printerId + "  Retry--->" + retry.ToString(CultureInfo.InvariantCulture));
                }

                printerInfo = printerContext.GetPrinterInfo();

                if (printerInfo == null)
                {
                    wasError = true;
                    TelneRioLogger.Logger.Error("<RunIPDiscovery> Unable to retrieve printer information for" + printerId + "  Retry--->" + retry.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    wasError = false;
                    // The display name joins the product name and the identifier, e.g. product "P"
                    // and identifier "host" give "P(host)"; it becomes the DriverName of the
                    // DevicePrinterHostIO built below.
                    deviceInfo.DisplayName = printerInfo.ProductName + "(" + printerId + ")";
                    deviceInfo.FWVersion = printerInfo.FWVersion;
                    deviceInfo.Model = printerInfo.ProductName;
                    deviceInfo.SerialNumber = printerInfo.SerialNumber;
                    deviceInfo.Vendor = printerInfo.VendorName;

                    // A successful read of a model not in the list still ends the loop, since
                    // wasError is false, and leaves printer null.
                    foreach (string model in printerSupportedList)
                    {
                        if (model == deviceInfo.Model)
                        {
                            printer = new DevicePrinterHostIO(deviceInfo);
                            // Printers found by address are marked as driverless; queue and
                            // network discovery leave the default false.
                            printer.IsDriverlessPrinter = true;
                            TelneRioLogger.Logger.Debug("<RunIPDiscovery> FIND IT!!! Printer information for" + printerId + " --->" + deviceInfo.DisplayName);
                            break;
                        }
                    }
                }

                retry++;
            }
            while (wasError && retry < 3);

            // True only when all three reads returned null.
            if (wasError && retry == 3)
            {
                TelneRioLogger.Logger.Error("<RunIPDiscovery ****FAIL_RETRIES****> getting PrinterInfo for" + printerId + "  Retry--->" + retry.ToString(CultureInfo.InvariantCulture));
            }

            // Null for an unsupported model, a failed validation, or three failed reads; otherwise
            // the matched printer.
            return printer;
        }
    }
}
