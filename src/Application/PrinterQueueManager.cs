/*
 * Installs and removes Windows printer queues, TCP/IP printer ports and printer drivers on the
 * local machine, using WMI queries, the System.Printing print server API and rundll32 printui.dll
 * commands. The add methods pick a free queue name, create a port when needed, launch printui and
 * then poll until the queue shows up, because the launched process is never awaited. The delete
 * methods launch printui the same way and poll until the queue or driver is no longer found, and
 * one variant stops and restarts the Spooler service first. Failures are logged and turned into
 * null, empty or false results instead of being thrown. The static pqmManagementScope field is
 * replaced on every WMI query, so all callers share it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management;
using System.Printing;
using System.ServiceProcess;
using System.Threading;
using Com.DorvoVan.Infrastructure.Services;
using Com.DorvoVan.Infrastructure.Utilities;

namespace Com.DorvoVan.Infrastructure.Application
{
    /// <summary>
    /// Static and instance members are mixed here. The instance methods read no instance state, so
    /// any instance made with the parameterless constructor can call them.
    /// </summary>
    public class PrinterQueueManager
    {
        #region Fields

        /// <summary>
        /// Set to a new scope and connected to the default WMI path at the start of each WMI query
        /// in GetTcpIPPortsInfo, ExistDriver and ExistTcpIPPort. No code reads it between calls,
        /// and because it is static, calls on several threads overwrite the same field.
        /// </summary>
        private static ManagementScope pqmManagementScope;

        #endregion

        #region Ctors

        public PrinterQueueManager() { }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the TCP/IP printer ports of the computer.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It is a method")]
        public static ManagementObjectCollection GetTcpIPPortsInfo()
        {
            // Stays null when connecting or querying throws a ManagementException, so callers must
            // check for null before they enumerate the result.
            ManagementObjectCollection retCollection = null;
            try
            {
                pqmManagementScope = new ManagementScope(ManagementPath.DefaultPath);
                pqmManagementScope.Connect();
                SelectQuery selectQuery = new SelectQuery();
                selectQuery.QueryString = "SELECT * FROM Win32_TCPIPPrinterPort";
                // Only the searcher is disposed when this block ends. The collection it returned
                // goes to the caller, who owns it and should dispose it.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(pqmManagementScope, selectQuery))
                {
                    retCollection = searcher.Get();
                }
            }
            catch (ManagementException ex)
            {
                // Only ManagementException is caught here. An exception of any other type reaches
                // the caller.
                TelneRioLogger.Logger.Error("GetTCPIPPortsInfo ---> ManagementException: " + ex.Message);
            }
            return retCollection;
        }

        /// <summary>
        /// This method is to check if a printer queue already exisit in the SO.
        /// </summary>
        /// <returns>True= the printer queue exists/False= the printer queue does not exist</returns>
        public static bool ExistPrinterQueue(string queueName)
        {
            TelneRioLogger.Logger.Info("ExistPrinterQueue --> check if queue exists: " + queueName);

            bool existPrinterQueue = false;
            LocalPrintServer lps = null;
            PrintQueueCollection printQueues = null;
            // A null or empty name never touches the print server and returns false.
            if (!String.IsNullOrEmpty(queueName))
            {
                try
                {
                    lps = new LocalPrintServer();
                    printQueues = lps.GetPrintQueues();
                    // The loop does not stop at a match. It visits every queue, and the result is
                    // true if any queue name is equal under ==, an ordinal, case-sensitive
                    // comparison, so "Office" and "office" count as different queues.
                    foreach (PrintQueue queue in printQueues)
                    {
                        if (queue.Name == queueName)
                        {
                            TelneRioLogger.Logger.Info("ExistPrinterQueue --> The number of objects is greater than 0.");
                            existPrinterQueue = true;
                        }
                    }//foreach
                }
                catch (Exception e)
                {
                    // A failure while listing queues is logged and yields false, the same result
                    // as a missing queue.
                    TelneRioLogger.Logger.Error("ExistPrinterQueue --> ERROR: " + e.Message);
                }
                finally
                {
                    // Either object is still null when the LocalPrintServer constructor or
                    // GetPrintQueues throws.
                    printQueues?.Dispose();
                    lps?.Dispose();
                }
            }
            else
            {
                TelneRioLogger.Logger.Error("ExistPrinterQueue --> ERROR: Parameter are Null or Empty");
                return existPrinterQueue;
            }
            TelneRioLogger.Logger.Info("ExistPrinterQueue --> End of method.");
            return existPrinterQueue;
        }

        /// <summary>
        /// Polls ExistPrinterQueue until the queue appears. It makes one check at once and then up
        /// to 100 more checks 3 seconds apart, so a queue that never appears blocks the caller for
        /// about 300 seconds before false is returned.
        /// </summary>
        public static bool ExistPrinterQueueWithRetries(string queueName)
        {
            TelneRioLogger.Logger.Info("ExistPrinterQueueWithRetries --> check if queue exists: " + queueName);

            bool existPrinterQueue = false;
            if (!String.IsNullOrEmpty(queueName))
            {
                bool result = ExistPrinterQueue(queueName);
                // Counts the retries after the first check. If the first two checks fail and the
                // third succeeds, the loop ends with cont = 2. If the first check succeeds, the
                // loop never runs and cont stays 0.
                int cont = 0;
                //Retrying during 5 mins if the queue was not found.
                while ((!result) && (cont < 100))
                {
                    TelneRioLogger.Logger.Error("ExistPrinterQueueWithRetries-->The queue doesn't exist in retry: " + cont);
                    Thread.Sleep(3000);//3sg
                    result = ExistPrinterQueue(queueName);
                    cont++;
                }
                if (result)
                {
                    TelneRioLogger.Logger.Debug("ExistPrinterQueueWithRetries-->The queue has been found in retry: " + cont);
                    existPrinterQueue = true;
                }
                else
                {
                    TelneRioLogger.Logger.Error("ExistPrinterQueueWithRetries-->The queue doesn't exist. Number of retries: " + cont);
                }
            }
            else
            {
                TelneRioLogger.Logger.Error("ExistPrinterQueueWithRetries --> ERROR: Parameter are Null or Empty");
            }
            return existPrinterQueue;
        }


        /// <summary>
        /// Adds a Tcp_Ip printer
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "it cannot be static")]
        public string AddTcpIPPrinter(string hostAddress, string queueName, string driverPath, string driverName)
        {
            string retQueueName = null;

            TelneRioLogger.Logger.Debug("AddTCPIPPrinter-->BEGIN");
            // If the requested name is already taken, the name from GenerateNewQueueName replaces
            // it. That new name is the one installed, polled for and returned.
            if (ExistPrinterQueue(queueName))
            {
                queueName = GenerateNewQueueName(queueName);
                TelneRioLogger.Logger.Debug("AddTCPIPPrinter-->New queue name generated: " + queueName);
            }

            try
            {
                //create new port
                String portName = CreateTcpIPPort(hostAddress);
                // CreateTcpIPPort returns an empty string when WMI fails. In that case nothing is
                // installed and the method returns null.
                if (!String.IsNullOrEmpty(portName))
                {
                    //Add printer. RUN rundll32 with parameters on the command prompt
                    String strQueueName = "\"" + EscapeArgument(queueName) + "\"";
                    String strDriverName = "\"" + EscapeArgument(driverName) + "\"";
                    String strDriverPath = "\"" + EscapeArgument(driverPath) + "\"";
                    String strPortName = "\"" + EscapeArgument(portName) + "\"";
                    // The values go to printui.dll's PrintUIEntry: the queue name after /b, the
                    // driver file path after /f, the new port after /r and the driver model name
                    // after /m. /if selects installing a printer from that file.
                    String arguments = " printui.dll,PrintUIEntry /if  /b " + strQueueName + " /f " + strDriverPath + " /r " + strPortName + " /m " + strDriverName;
                    TelneRioLogger.Logger.Debug("AddTCPIPPrinter-->Running  rundll32 with : " + arguments);
                    // Process.Start returns without waiting for rundll32 to finish, and the handle
                    // is disposed at once. Success is judged only by the polling that follows.
                    Process.Start(new ProcessStartInfo("rundll32", arguments))?.Dispose();

                    //Now Retrying until the queue is exist until 5Mins max
                    bool result = PrinterQueueManager.ExistPrinterQueueWithRetries(queueName);

                    if (result)
                    {
                        // This name may differ from the requested one when a suffix was added
                        // above, so callers should use the return value.
                        retQueueName = queueName;
                        TelneRioLogger.Logger.Debug("AddTCPIPPrinter-->New queue has been created successfully: " + queueName);
                    }
                    else
                    {
                        TelneRioLogger.Logger.Error("AddTCPIPPrinter-->New queue has not been created.");
                    }
                }
                else
                {
                    TelneRioLogger.Logger.Error("AddTCPIPPrinter-->New port has not been created : " + hostAddress);
                }//if portName
            }
            catch (Exception ex)
            {
                // An exception from port creation, process launch or polling is logged, and the
                // method returns null.
                TelneRioLogger.Logger.Error("AddTCPIPPrinter-->Exception : " + ex.Message);
            }
            // Runs on every path, the successful one included.
            TelneRioLogger.Logger.Error("AddTCPIPPrinter-->The process has finished");
            return retQueueName;
        }


        /// <summary>
        /// Adds a File printer
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "it cannot be static")]
        public string AddFilePrinter(string queueName, string driverPath, string driverName)
        {
            string retQueueName = null;

            // Uses the same rule as AddTcpIPPrinter: a taken name is replaced by a generated one,
            // and the generated name is installed and returned.
            if (ExistPrinterQueue(queueName))
            {
                queueName = GenerateNewQueueName(queueName);
            }

            try
            {
                //It is the primary port name always this one for file port.
                String portName = "FILE:";
                if (!String.IsNullOrEmpty(portName))
                {
                    //Add printer. RUN rundll32 with parameters on the command prompt
                    String strQueueName = "\"" + EscapeArgument(queueName) + "\"";
                    String strDriverName = "\"" + EscapeArgument(driverName) + "\"";
                    String strDriverPath = "\"" + EscapeArgument(driverPath) + "\"";
                    // The port is passed without quotes because it is the fixed value FILE:. The
                    // queue name, driver path and model name are stripped of quotes and wrapped as
                    // in AddTcpIPPrinter.
                    String arguments = " printui.dll,PrintUIEntry /if  /b " + strQueueName + " /f " + strDriverPath + " /r " + portName + " /m " + strDriverName;
                    TelneRioLogger.Logger.Debug("AddFilePrinter-->Running  rundll32 with : " + arguments);
                    // The launch is not awaited. Whether the queue was created is known only from
                    // ExistPrinterQueueWithRetries below.
                    Process.Start(new ProcessStartInfo("rundll32", arguments))?.Dispose();

                    //Now Retrying until the queue is exist until 5Mins max
                    bool result = PrinterQueueManager.ExistPrinterQueueWithRetries(queueName);

                    if (result)
                    {
                        // This name may carry a generated suffix, so callers should use the return
                        // value instead of the name they passed.
                        retQueueName = queueName;
                        TelneRioLogger.Logger.Debug("AddFilePrinter-->New queue has been created successfully: " + queueName);
                    }
                    else
                    {
                        TelneRioLogger.Logger.Error("AddFilePrinter-->The queue has not been created.");
                    }
                }
                else
                {
                    TelneRioLogger.Logger.Error("AddFilePrinter-->New file port has not been created : " + portName);
                }//if portName
            }
            catch (Exception ex)
            {
                // Any exception is logged and the method returns null.
                TelneRioLogger.Logger.Error("AddFilePrinter-->Exception : " + ex.Message);
            }
            TelneRioLogger.Logger.Info("AddFilePrinter-->The process has finished");
            return retQueueName;
        }


        /// <summary>
        /// Deletes the installed driver
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "it cannot be static")]
        public bool DeletePrinterDriver(string driverName)
        {
            bool result = false;

            TelneRioLogger.Logger.Info("DeletePrinterDriver--> BEGIN Delete DRIVER: " + driverName);
            try
            {

                // A null or empty driver name is logged and returns false without running printui.
                if (String.IsNullOrEmpty(driverName))
                {
                    TelneRioLogger.Logger.Error("DeletePrinterDriver-->paramenter (queue name) null or empty : " + driverName);
                }
                else
                {
                    //Delete driver. RUN rundll32 with parameters on the command prompt
                    String strDriverName = "\"" + EscapeArgument(driverName) + "\"";
                    // NOTE:  to avoid message-box pop up, add "/K" parameter to be silent
                    String arguments = " printui.dll,PrintUIEntry /q /dd  /m " + strDriverName + " /K /h " + ArchitectureOS.ArchitectureValue;
                    // The arguments ask PrintUIEntry to delete (/dd) the driver whose model name
                    // follows /m, quietly (/q). The value after /h comes from
                    // ArchitectureOS.ArchitectureValue.
                    TelneRioLogger.Logger.Debug("DeletePrinterDriver-->Running  rundll32 with : " + arguments);
                    // The launch is not awaited. The fixed pause and CheckDriverDeletedWithRetries
                    // below decide whether the deletion took effect.
                    Process.Start(new ProcessStartInfo("rundll32", arguments))?.Dispose();

                    //Wait to give all processes the chance to receive the signal, this is 3sg
                    Thread.Sleep(3000);

                    //Now Retrying until the driver does not exist in 5 Mins.        
                    if (CheckDriverDeletedWithRetries(driverName))
                    {
                        // Reached once WMI no longer lists the driver. The fixed 3-second pause
                        // plus the polling add up to about 303 seconds of waiting at most.
                        result = true;
                        TelneRioLogger.Logger.Info("DeletePrinterDriver--> Deleted succesfully: " + driverName);
                    }
                    else
                    {
                        TelneRioLogger.Logger.Error("DeletePrinterDriver--> Driver DO NOT Deleted succesfully: " + driverName);
                    }

                    TelneRioLogger.Logger.Info("DeletePrinterDriver--> END:" + driverName);

                }
            }
            catch (Exception ex)
            {
                // Any exception is logged, and the method returns false.
                TelneRioLogger.Logger.Error("DeletePrinterDriver-->Exception : " + ex.Message);
            }
            TelneRioLogger.Logger.Info("DeletePrinterDriver--> END Delete DRIVER: " + driverName);
            return result;
        }


        /// <summary>
        /// Deletes the installed driver STOPING Spooler Windows service
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "it cannot be static")]
        public bool DeletePrinterDriverStoppingSpooler(string driverName)
        {
            bool result = false;

            TelneRioLogger.Logger.Info("DeletePrinterDriverStoppingSpooler--> BEGIN Delete DRIVER STOPPING Spooler: " + driverName);
            try
            {
                // A null or empty name is logged, and the method returns false without touching
                // the spooler.
                if (String.IsNullOrEmpty(driverName))
                {
                    TelneRioLogger.Logger.Error("DeletePrinterDriverStoppingSpooler-->paramenter (queue name) null or empty : " + driverName);
                }
                else
                {
                    //The spooler is restarted so the driver may be deleted
                    //    when the driver is in use
                    //Stop Spooler Windows Service
                    bool stopped = PrinterQueueManager.StopSpooler();
                    // StopSpooler only acts when the service is Running. If the spooler is already
                    // stopped or is changing state, this returns false without any attempt to
                    // delete.
                    if (stopped)
                    {
                        //Start Spooler Windows Service
                        bool started = PrinterQueueManager.StartSpooler();
                        // StartSpooler waits up to about 9 seconds for Running. If it fails, the
                        // spooler can be left stopped, and no deletion is attempted.
                        if (started)
                        {
                            // Deletion goes through DeletePrinterDriver, so its 3-second pause and
                            // its driver polling apply here as well.
                            result = DeletePrinterDriver(driverName);
                        }
                        else
                        {
                            TelneRioLogger.Logger.Error("DeletePrinterDriverStoppingSpooler--> The spooler is stopped an cannot be STARTED again");
                        }
                    }
                    else
                    {
                        TelneRioLogger.Logger.Error("DeletePrinterDriverStoppingSpooler--> The spooler cannot be STOPPED");
                    }
                }
            }
            catch (Exception ex)
            {
                TelneRioLogger.Logger.Error("DeletePrinterDriverStoppingSpooler-->Exception : " + ex.Message);
            }
            TelneRioLogger.Logger.Info("DeletePrinterDriverStoppingSpooler--> END Delete DRIVER STOPPING Spooler: " + driverName);
            return result;
        }

        /// <summary>
        /// Updates the installed driver
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "it cannot be static")]
        public bool UpdateDriver(string driverName, string driverPath)
        {
            bool result = false;
            try
            {
                // Only a driver that ExistDriver finds is updated. An unknown name, a null or
                // empty name or a failed WMI query returns false without launching printui.
                if (ExistDriver(driverName))
                {
                    //Update driver. RUN rundll32 with parameters on the command prompt
                    String strDriverName = "\"" + EscapeArgument(driverName) + "\"";
                    String strDriverPath = "\"" + EscapeArgument(driverPath) + "\"";
                    // PrintUIEntry /ia installs the driver whose model name follows /m from the
                    // file after /f.
                    String arguments = " printui.dll,PrintUIEntry /ia  /m " + strDriverName + " /f " + strDriverPath;

                    TelneRioLogger.Logger.Debug("UpdateDriver-->Running  rundll32 with : " + arguments);
                    Process.Start(new ProcessStartInfo("rundll32", arguments))?.Dispose();

                    // True means printui was launched, not that the update finished. Nothing polls
                    // after this launch.
                    result = true;
                }
                
            }
            catch (Exception ex)
            {
                TelneRioLogger.Logger.Error("UpdateDriver-->Exception : " + ex.Message);
            }
            return result;
        }


        /// <summary>
        /// Deletes the printer queue
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "it cannot be static")]
        public bool DeleteQueuePrinter(string queueName)
        {
            bool result = false;

            TelneRioLogger.Logger.Info("DeleteQueuePrinter--> BEGIN Delete Printer Queue: " + queueName);
            try
            {
                // A null or empty queue name is logged and returns false without running printui.
                if (String.IsNullOrEmpty(queueName))
                {
                    TelneRioLogger.Logger.Error("DeleteQueuePrinter-->paramenter (queue name) null or empty : " + queueName);
                }
                else
                {
                    //Delete printer. RUN rundll32 with parameters on the command prompt
                    String strQueueName = "\"" + EscapeArgument(queueName) + "\"";
                    // Asks PrintUIEntry to delete (/dl) the printer named after /n, with /q for
                    // quiet operation.
                    String arguments = " printui.dll,PrintUIEntry /dl  /n " + strQueueName + " /q";
                    TelneRioLogger.Logger.Debug("DeleteQueuePrinter-->Running  rundll32 with : " + arguments);
                    Process.Start(new ProcessStartInfo("rundll32", arguments))?.Dispose();


                    //Wait to give all processes the chance to receive the signal, this is 3sg
                    Thread.Sleep(3000);

                    //Check that the queue no longer exists, retrying during 5 mins while it is still found
                    bool exists = PrinterQueueManager.ExistPrinterQueue(queueName);
                    // This is the opposite of ExistPrinterQueueWithRetries. It keeps checking
                    // while the queue is still found, with up to 100 extra checks 3 seconds apart
                    // after the fixed 3-second pause, about 303 seconds at most.
                    for (int cont = 0; exists && (cont < 100); cont++)
                    {
                        Thread.Sleep(3000);//3sg
                        exists = PrinterQueueManager.ExistPrinterQueue(queueName);
                    }

                    // ExistPrinterQueue returns false both for a missing queue and for a failed
                    // lookup. Either one ends the loop and yields true here.
                    if (!exists)
                    {
                        result = true;
                        TelneRioLogger.Logger.Debug("DeleteQueuePrinter-->The queue has been deleted successfuly: " + queueName);
                    }
                    else
                    {
                        TelneRioLogger.Logger.Error("DeleteQueuePrinter-->The queue HAS NOT BEEN deleted successfuly: " + queueName);
                    }//If ExistPrinterQueue

                    TelneRioLogger.Logger.Info("DeleteQueuePrinter--> END: " + queueName);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged, and the method returns false.
                TelneRioLogger.Logger.Error("DeleteQueuePrinter-->Exception : " + ex.Message);
            }
            TelneRioLogger.Logger.Info("DeleteQueuePrinter--> END Delete Printer Queue: " + queueName);
            return result;
        }


        /// <summary>
        /// Get a boolean value is the driver is used by a printer in the computer
        /// </summary>
        /// <returns>True= the driver is used by a printer in the computer/False= the driver is not used by a printer in the computer</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "it cannot be static")]
        public bool IsDriverInUse(string driverName)
        {
            TelneRioLogger.Logger.Info("IsDriverInUse--> BEGIN checking: " + driverName);

            // Every queue on the local print server is visited. The result is true if any queue's
            // driver name equals driverName under ==, an ordinal, case-sensitive comparison.
            bool result = false;
            LocalPrintServer lps = null;
            PrintQueueCollection printQueues = null;
            try
            {
                lps = new LocalPrintServer();
                printQueues = lps.GetPrintQueues();
                foreach (PrintQueue item in printQueues)
                {
                    // A queue whose QueueDriver is null would throw here. The catch below then
                    // ends the scan, and the method returns false unless an earlier queue matched.
                    if (item.QueueDriver.Name == driverName)
                    {
                        TelneRioLogger.Logger.Info("IsDriverInUse-->Exist a Queue using this driver: " + driverName + "-->" + item.Name);
                        result = true;
                    }
                }//foreach
            }
            catch (Exception ex)
            {
                // A failure while listing queues is logged and yields false, the same result as a
                // driver no queue uses.
                TelneRioLogger.Logger.Error("IsDriverInUse-->Exception : " + ex.Message);
            }
            finally
            {
                // Either object is still null when the LocalPrintServer constructor or
                // GetPrintQueues throws. Note the dispose order here is the reverse of the one in
                // ExistPrinterQueue.
                lps?.Dispose();
                printQueues?.Dispose();

            }
            TelneRioLogger.Logger.Info("IsDriverInUse--> END checking with: " + result.ToString());
            return result;
        }


        /// <summary>
        /// Verify in the computer if the driver is installed.
        /// </summary>
        /// <returns>TRUE driver was found FALSE driver was not found</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "it cannot be static")]
        public bool ExistDriver(string driverName)
        {
            bool existDriver = false;
            // A null or empty name is logged and returns false without querying WMI.
            if (!String.IsNullOrEmpty(driverName))
            {
                try
                {
                    pqmManagementScope = new ManagementScope(ManagementPath.DefaultPath);
                    pqmManagementScope.Connect();
                    SelectQuery selectQuery = new SelectQuery();
                    selectQuery.QueryString = "SELECT * FROM Win32_PrinterDriver";
                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(pqmManagementScope, selectQuery))
                    {
                        using (ManagementObjectCollection moCollection = searcher.Get())
                        if (moCollection.Count != 0)
                        {
                            foreach (ManagementObject oReturn in moCollection)
                            {
                                // Entries that are null or have no Name are skipped.
                                if (null != oReturn && null != oReturn["Name"])
                                {
                                    // Win32_PrinterDriver names hold the driver name, version and
                                    // environment separated by commas, so only the part before the
                                    // first comma is compared. For example, "Generic
                                    // Driver,3,Windows x64" matches driverName "Generic Driver".
                                    // The comparison is ordinal and case-sensitive.
                                    string nameDriver = oReturn["Name"].ToString().Split(',')[0];
                                    if (nameDriver.Equals(driverName))
                                    {
                                        existDriver = true;
                                        // Stops at the first match, since one match is enough to
                                        // report the driver as installed.
                                        break;
                                    }//if
                                }//if
                            }//fn foreach                        
                        }//if
                    }//fn searcher
                }
                catch (Exception ex)
                {
                    // A failed connection or query is logged and yields false, the same result as
                    // a driver that is not installed.
                    TelneRioLogger.Logger.Error("ExistDriver ---> Exception: " + ex.Message);
                }
            }
            else
            {
                TelneRioLogger.Logger.Error("ExistDriver --> ERROR: Parameter are Null or Empty");
            }
            return existDriver;
        }

        /// <summary>
        /// Returns true once ExistDriver stops finding the driver. It makes one check at once and
        /// then up to 100 more 3 seconds apart, about 300 seconds at most. ExistDriver also returns
        /// false when the WMI query fails, so a failed query here counts as a deletion.
        /// </summary>
        public bool CheckDriverDeletedWithRetries(string driverName)
        {
            TelneRioLogger.Logger.Info("CheckDriverDeletedWithRetries --> check if driver exists: " + driverName);

            bool driverDeleted = false;
            if (!String.IsNullOrEmpty(driverName))
            {
                bool result = ExistDriver(driverName);
                // Counts the checks made after the first one. If the driver is gone at the second
                // check, the loop ends with cont = 1. If it is gone at the first check, cont stays
                // 0.
                int cont = 0;
                //Retrying during 5 minutes while the driver is still found.
                while ((result) && (cont < 100))
                {
                    TelneRioLogger.Logger.Error("CheckDriverDeletedWithRetries-->The driver doesn't exist in retry: " + cont);
                    Thread.Sleep(3000); //3sg
                    result = ExistDriver(driverName);
                    cont++;

                }
                if (!result)
                {
                    TelneRioLogger.Logger.Debug("CheckDriverDeletedWithRetries-->The driver has been found in retry: " + cont);
                    driverDeleted = true;
                }
                else
                {
                    TelneRioLogger.Logger.Error("ExistDriverWithRetries-->The driver doesn't exist. Number of retries: " + cont);
                }
            }
            else
            {
                TelneRioLogger.Logger.Error("CheckDriverDeletedWithRetries --> ERROR: Parameter are Null or Empty");
            }
            // False when the name is null or empty, or when the driver is still listed after every
            // retry.
            return driverDeleted;
        }

        #endregion
        #region Private

        /// <summary>
        /// Removes the quotes of a value so it cannot break out of its quoted command line argument.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            // Null passes through as null. Because string concatenation treats null as empty,
            // callers then build the empty quoted argument "". For example, a"b becomes ab.
            return value == null ? null : value.Replace("\"", String.Empty);
        }

        /// <summary>
        /// Verify if the specified TCP/IP port exists on the system.
        /// </summary>
        /// <returns>True= exist. False = does not exist</returns>
        private static bool ExistTcpIPPort(string portName)
        {
            // Stays false when the port is not found and when the WMI query throws a
            // ManagementException.
            bool exist = false;
            try
            {                
                pqmManagementScope = new ManagementScope(ManagementPath.DefaultPath);
                pqmManagementScope.Connect();
                SelectQuery selectQuery = new SelectQuery();
                selectQuery.QueryString = "SELECT * FROM Win32_TCPIPPrinterPort";
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(pqmManagementScope, selectQuery))
                {
                    ManagementObjectCollection moCollection = searcher.Get();
                    foreach (ManagementObject mo in moCollection)
                    {
                        // Port names are compared exactly, ordinal and case-sensitive. A port
                        // whose Name is null would raise a NullReferenceException, which is not a
                        // ManagementException and so is not caught here.
                        if (mo["Name"].ToString().Equals(portName))
                        {
                            exist = true;
                            break;
                        }
                    }
                }
            }
            catch (ManagementException ex)
            {
                TelneRioLogger.Logger.Error("existTCPIPPort ----> ManagementException: " + ex.Message);
            }
            return exist;
        }

        /// <summary>
        /// Generates a new TCP_IP port name based on the sent, in the case that the port name already exists.
        /// </summary>
        private static string GenerateNewTCPIPPortName(string portName)
        {
            // Returns the first candidate portName_1, portName_2 and so on that ExistTcpIPPort
            // does not find. For example, if P_1 exists and P_2 does not, the result is P_2.
            string strNewPortNameNumber = String.Empty;
            try
            {
                bool exit = true;
                // Starts at 1, so the result always carries a suffix and is never the bare name.
                // The counter is formatted with InvariantCulture, so the digits do not change with
                // the machine's locale.
                int cont = 1;
                while (exit)
                {
                    string portNameNumber = portName + "_" + cont.ToString(CultureInfo.InvariantCulture);
                    // ExistTcpIPPort returns false on a WMI error, so a failing query also ends
                    // the loop and returns that candidate.
                    if (!ExistTcpIPPort(portNameNumber))
                    {
                        exit = false;
                        strNewPortNameNumber = portNameNumber;
                    }
                    cont++;
                }

            }
            catch (Exception ex)
            {
                TelneRioLogger.Logger.Error("GenerateNewTCPIPPortName---->Exception: " + ex.Message);
            }
            // Empty when an exception ends the loop before a free name is found.
            return strNewPortNameNumber;
        }


        /// <summary>
        /// Creates a TCP_IP port in the computer
        /// </summary>
        private static string CreateTcpIPPort(string hostAddress)
        {
            // Stays empty on failure, and AddTcpIPPrinter treats empty as "no port created".
            string retPortName = String.Empty;

            try
            {
                // CreateInstance builds the port object in memory only. The system sees it only
                // after Put below.
                using (ManagementClass mgmtClass = new ManagementClass("Win32_TCPIPPrinterPort"))
                {
                    ManagementObject newPort = mgmtClass.CreateInstance();

                    String portName = String.Empty;
                    // The host address doubles as the port name. If a port with that name already
                    // exists, a suffixed name such as host_1 is used, and the new port still
                    // points to the same host.
                    if (PrinterQueueManager.ExistTcpIPPort(hostAddress))
                    {
                        portName = GenerateNewTCPIPPortName(hostAddress);
                    }
                    else
                    {
                        portName = hostAddress;
                    }

                    newPort["Name"] = portName;
                    newPort["HostAddress"] = hostAddress;
                    newPort["PortNumber"] = 9100;
                    newPort["Protocol"] = 1; //RAW
                    newPort["SNMPEnabled"] = false;

                    PutOptions options = new PutOptions();
                    // UpdateOrCreate writes the instance whether or not a port with this Name
                    // exists. The name was chosen as unused just before, so the write normally
                    // creates a new port.
                    options.Type = PutType.UpdateOrCreate;
                    newPort.Put(options);

                    // Set only after Put has returned, so a port that failed to save never yields
                    // a name.
                    retPortName = portName;
                }
            }
            catch (ManagementException ex)
            {
                TelneRioLogger.Logger.Error("Create_TCPIP_Port ---> ManagementException: " + ex.Message);
                retPortName = String.Empty;
            }
            return retPortName;
        }


        /// <summary>
        /// Generates a new printer queue name based on the sent, in the case that the queue name already exists.
        /// </summary>
        private static string GenerateNewQueueName(string queueName)
        {
            // Tries cont = 1, 2 and so on. It appends the string for key litNumberOfCopies, with
            // cont as its format argument, to queueName and returns the first result that
            // ExistPrinterQueue does not find.
            string strNewQueueName = String.Empty;

            try
            {
                bool exit = true;
                int cont = 1;
                while (exit)
                {
                    TelneRioLogger.Logger.Info("GenerateNewQueueName----> item " + cont.ToString(CultureInfo.InvariantCulture));
                    // The format string is looked up through ServiceLocator again on every attempt
                    // and is formatted with InvariantCulture.
                    string strformatNextNumber = string.Format(
                                                         CultureInfo.InvariantCulture,
                                                         ServiceLocator.GetService<ILiteralStringLocator>().GetStringNames("litNumberOfCopies"),
                                                         cont);
                    
                    string completeQueueNameWithNextNumber = queueName + strformatNextNumber;
                    // ExistPrinterQueue also returns false when listing queues fails, so a failed
                    // lookup ends the loop and returns that candidate.
                    if (!PrinterQueueManager.ExistPrinterQueue(completeQueueNameWithNextNumber))
                    {
                        TelneRioLogger.Logger.Info("GenerateNewQueueName----> The printer queue does not exist.");
                        exit = false;
                        strNewQueueName = completeQueueNameWithNextNumber;
                    }
                    cont++;
                }
            }
            catch (Exception ex)
            {
                TelneRioLogger.Logger.Error("GenerateNewQueueName---->Exception: " + ex.Message);
            }
            // Empty when the service lookup, the formatting or the queue check throws before a
            // free name is found.
            return strNewQueueName;
        }


        /// <summary>
        /// Start Spooler Windows Service
        /// </summary>
        /// <returns>True= Started - False= Did NOT started</returns>
        private static bool StartSpooler()
        {
            bool result = false;
            ServiceController sc = new ServiceController();
            try
            {
                // Status reads of this controller refer to the Windows service named Spooler.
                sc.ServiceName = "Spooler";

                // Only a Stopped service is started. Any other status, including StartPending, is
                // logged and returns false at once.
                if (sc.Status.Equals(ServiceControllerStatus.Stopped))
                {
                    sc.Start();
                    //Wait for the service to start, if not... try max 3 times
                    for (int i = 0; ((!result) && (i < 3)); i++)
                    {
                        // Three checks 3 seconds apart give the service up to about 9 seconds to
                        // reach Running. Refresh is needed because ServiceController keeps its
                        // last Status until it is refreshed.
                        Thread.Sleep(3000);
                        sc.Refresh();
                        if (sc.Status.Equals(ServiceControllerStatus.Running))
                        {
                            result = true;
                            TelneRioLogger.Logger.Debug("StartSpooler----> The spooler HAS BEEN Started successfully in retry: " + i.ToString(CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            TelneRioLogger.Logger.Error("StartSpooler----> The spooler HAS NOT BEEN Started in retry: " + i.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
                else
                {
                    TelneRioLogger.Logger.Error("StartSpooler----> The spooler IS NOT STOPPED--->Cannot start it");
                }
            }
            catch (Exception ex)
            {
                TelneRioLogger.Logger.Error("StartSpooler---->EXCEPTION: " + ex.Message);
            }
            finally
            {
                // Runs on every path and releases the service handle, whether the start succeeded,
                // failed or threw.
                sc.Close();
            }
            return result;
        }


        /// <summary>
        /// Stop Spooler Windows Service
        /// </summary>
        /// <returns>True= Stoped - False= Did NOT stop it</returns>
        private static bool StopSpooler()
        {
            bool result = false;
            ServiceController sc = new ServiceController();
            try
            {
                sc.ServiceName = "Spooler";

                // Only a Running service is stopped. Any other status, including StopPending, is
                // logged and returns false at once.
                if (sc.Status.Equals(ServiceControllerStatus.Running))
                {
                    sc.Stop();
                    //Wait for the service to stop, if not... try max 3 times
                    for (int i = 0; ((!result) && (i < 3)); i++)
                    {
                        // Three checks 3 seconds apart give the service up to about 9 seconds to
                        // reach Stopped. Each check refreshes the cached Status first.
                        Thread.Sleep(3000);
                        sc.Refresh();
                        if (sc.Status.Equals(ServiceControllerStatus.Stopped))
                        {
                            result = true;
                            TelneRioLogger.Logger.Debug("StopSpooler----> The spooler HAS BEEN Stopped successfully in retry: " + i.ToString(CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            TelneRioLogger.Logger.Error("StopSpooler----> The spooler HAS NOT BEEN Stopped in retry: " + i.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
                else
                {
                    TelneRioLogger.Logger.Error("StopSpooler---->the spooler IS NOT RUNNING---> Cannont stop it");
                }
            }
            catch (Exception ex)
            {
                // Any exception, for example when the service cannot be controlled, is logged, and
                // the method returns false.
                TelneRioLogger.Logger.Error("StopSpooler---->Exception: " + ex.Message);
            }
            finally
            {
                // Runs on every path and releases the service handle before the result is
                // returned.
                sc.Close();
            }
            return result;
        }
        #endregion
    }
}
