/*
 * Wraps Windows registry access for checking, reading, creating, counting and deleting keys and
 * values, and reports problems through TelneRioLogger.Logger instead of throwing. Every public
 * method checks its string arguments, catches any exception, and signals failure by returning
 * false, null or 0. Two private helpers turn the enum into a root key. GetRegistryBaseKey returns
 * a static Registry root in the process's default view, and GetRegistryHiveKey returns a hive for
 * RegistryKey.OpenBaseKey with an explicit view, which is used by ExistKeyRegister and
 * ReadRegisterEntry (default 32-bit). The write methods call the read methods back:
 * CreateRegisterEntry verifies its write through ReadRegisterEntry, and both delete methods check
 * ExistKeyRegister first.
 */
namespace Com.DorvoVan.Infrastructure.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Com.DorvoVan.Infrastructure.Services;
    using Microsoft.Win32;

    /// <summary>
    /// This class contains methods for reg key manage
    /// </summary>
    public static class NorvaLorModifyRegistry
    {
        /// <summary>
        /// This method checks the existence of a key register
        /// </summary>
        /// <param name="keyPath">key path</param>
        /// <param name="registryView">registry view, select the view 32bit or 64</param>
        /// <param name="baseKey">HKey base</param>
        /// <returns>True, if the key exist, False, in otherwise</returns>
        public static bool ExistKeyRegister(string keyPath, RegistryView registryView = RegistryView.Registry32, NorvaLorTypeOfRegistryBase baseKey = NorvaLorTypeOfRegistryBase.HKeyLocalMachine)
        {
            bool keyExist = false;
            // The variable is declared outside the try so the finally block can dispose the base
            // key that OpenBaseKey opens.
            RegistryKey regBase = null;

            // A null or empty path skips all registry access; the method logs an error and returns
            // false.
            if (!string.IsNullOrEmpty(keyPath))
            {
                try
                {
                    RegistryHive hive = GetRegistryHiveKey(baseKey);
                    // Because the view is explicit, the default Registry32 makes a 64-bit process
                    // look in the 32-bit (redirected) view of the hive. A key that exists only in
                    // the 64-bit view therefore reports false unless the caller passes
                    // RegistryView.Registry64 or RegistryView.Default.
                    regBase = RegistryKey.OpenBaseKey(hive, registryView);

                    // The subkey is opened read-only and disposed at once, because only its
                    // existence matters here.
                    using (RegistryKey regKey = regBase.OpenSubKey(keyPath))
                    {
                        if (regKey != null)
                        {
                            keyExist = true;
                            TelneRioLogger.Logger.Info("NorvaLorModifyRegistry.ReadKeyRegister: This reg key " + keyPath + "  Exist.");
                        }
                        else
                        {
                            TelneRioLogger.Logger.Debug("NorvaLorModifyRegistry.ReadKeyRegister: This reg key " + keyPath + "  does not Exist.");
                        }
                    }
                }
                catch (Exception readEx)
                {
                    // Any failure is logged and reported as false, the same result as a missing
                    // key. An example is a security exception on a key the process may not read.
                    TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.ReadKeyRegister:EXCEPTION Reading registry " + keyPath.ToUpper(CultureInfo.InvariantCulture) + "---> Msg: " + readEx.Message);
                }
                finally
                {
                    // This runs on every path through the try and releases the handle that
                    // OpenBaseKey returned.
                    regBase.Dispose();
                }
            }
            else
            {
                TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.ReadKeyRegister: Some parameter is NULL or Empty");
            }

            return keyExist;
        }

        /// <summary>
        /// This method obtain a Key Register Object
        /// </summary>
        /// <param name="keyPath">key path</param>
        /// <param name="baseKey">HKey base</param>
        /// <returns>Return a Registry Key Object</returns>
        public static RegistryKey GetKeyRegister(string keyPath, NorvaLorTypeOfRegistryBase baseKey = NorvaLorTypeOfRegistryBase.HKeyLocalMachine)
        {
            RegistryKey hpKeyReturn = null;

            if (!string.IsNullOrEmpty(keyPath))
            {
                try
                {
                    // This uses the static root from GetRegistryBaseKey, so it reads the process's
                    // default view, and it has no view parameter. The root is a shared static
                    // object and is not disposed here.
                    RegistryKey regBase = GetRegistryBaseKey(baseKey);

                    // The key is opened read-only and returned still open, so the caller owns it
                    // and must dispose it.
                    RegistryKey regKey = regBase.OpenSubKey(keyPath);
                    if (regKey != null)
                    {
                        hpKeyReturn = regKey;
                        TelneRioLogger.Logger.Info("NorvaLorModifyRegistry.GetKeyRegister: This reg key " + keyPath + "  Exist.");
                    }
                    else
                    {
                        TelneRioLogger.Logger.Debug("NorvaLorModifyRegistry.GetKeyRegister: This reg key " + keyPath + "  does not Exist.");
                    }
                }
                catch (Exception readEx)
                {
                    TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.GetKeyRegister:EXCEPTION Reading registry " + keyPath.ToUpper(CultureInfo.InvariantCulture) + "---> Msg: " + readEx.Message);
                }
            }
            else
            {
                TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.GetKeyRegister: Some parameter is NULL or Empty");
            }

            // Null stands for a missing key, an empty path or an exception alike, and the caller
            // cannot tell them apart.
            return hpKeyReturn;
        }

        /// <summary>
        /// This method checks the existence of a register entry
        /// </summary>
        /// <param name="entryName">register entry name</param>
        /// <param name="keyPath">register key path</param>
        /// <param name="baseKey">HKey base</param>
        /// <returns>True, if the entry exist, False, in otherwise</returns>
        public static bool ExistRegisterEntry(string entryName, string keyPath, NorvaLorTypeOfRegistryBase baseKey = NorvaLorTypeOfRegistryBase.HKeyLocalMachine)
        {
            bool regEntryFound = false;

            // Both names must be non-empty, so the key's unnamed default value cannot be queried
            // through this method.
            if (!string.IsNullOrEmpty(entryName) && !string.IsNullOrEmpty(keyPath))
            {
                try
                {
                    RegistryKey regBase = GetRegistryBaseKey(baseKey);

                    using (RegistryKey regKey = regBase.OpenSubKey(keyPath))
                    {
                        if (regKey != null)
                        {
                            // GetValue returns null only when the value is absent. Any stored
                            // value, including an empty string or a zero DWORD, counts as present.
                            object regValue = regKey.GetValue(entryName);
                            if (regValue != null)
                            {
                                TelneRioLogger.Logger.Debug("NorvaLorModifyRegistry.existRegisterEntry: This reg key entry " + keyPath + "  has been FOUND.");
                                regEntryFound = true;
                            }
                        }
                        else
                        {
                            // A missing key is logged as an error, while a missing value inside an
                            // existing key is not logged. Both return false.
                            TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.existRegisterEntry: This reg key " + keyPath + "  DOES NOT EXIST.");
                        }
                    }
                }
                catch (Exception readEx)
                {
                    TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.existRegisterEntry:EXCEPTION Reading registry " + keyPath.ToUpper(CultureInfo.InvariantCulture) + "---> Msg: " + readEx.Message);
                }
            }
            else
            {
                TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.existRegisterEntry: Some parameter is NULL");
            }

            return regEntryFound;
        }

        /// <summary>
        /// This method obtain a registry entry value
        /// </summary>
        /// <param name="entryName">Registry entry name</param>
        /// <param name="keyPath">Registry key path</param>
        /// <param name="baseKey">HKey base</param>
        /// <param name="registryView">Registry View</param>
        /// <returns>Value of key registry if exist, if key does not exist return 'null'</returns>
        public static object ReadRegisterEntry(string entryName, string keyPath, NorvaLorTypeOfRegistryBase baseKey = NorvaLorTypeOfRegistryBase.HKeyLocalMachine, RegistryView registryView = RegistryView.Registry32)
        {
            object regValueEntry = null;
            RegistryKey regBase = null;

            if (!string.IsNullOrEmpty(entryName) && !string.IsNullOrEmpty(keyPath))
            {
                try
                {
                    RegistryHive hive = GetRegistryHiveKey(baseKey);
                    // The view is explicit here as well and defaults to the 32-bit view.
                    // CreateRegisterEntry passes RegistryView.Default so its read-back happens in
                    // the same view it wrote to.
                    regBase = RegistryKey.OpenBaseKey(hive, registryView);

                    using (RegistryKey regKey = regBase.OpenSubKey(keyPath))
                    {
                        if (regKey != null)
                        {
                            // The name is upper-cased before the lookup. Registry value names are
                            // case-insensitive, so "Version" and "VERSION" find the same value.
                            // The result is the raw stored object: a string for a string value, an
                            // int for a DWORD, or null when the value is absent.
                            regValueEntry = regKey.GetValue(entryName.ToUpper(CultureInfo.InvariantCulture));
                            TelneRioLogger.Logger.Debug("NorvaLorModifyRegistry.ReadRegisterEntry: This reg key " + keyPath + "  has been FOUND.");
                        }
                        else
                        {
                            TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.ReadRegisterEntry: This reg key " + keyPath + "  DOES NOT EXIST.");
                        }
                    }
                }
                catch (Exception readEx)
                {
                    TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.ReadRegisterEntry:EXCEPTION Reading registry " + keyPath.ToUpper(CultureInfo.InvariantCulture) + "---> Msg: " + readEx.Message);
                }
                finally
                {
                    // The base key opened above is released whether the read succeeded or threw.
                    regBase.Dispose();
                }
            }
            else
            {
                TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.ReadRegisterEntry: Some parameter is NULL");
            }

            // Null covers empty arguments, a missing key, a missing value and any exception.
            // NorvaLorVersion.GetVersionFromRegistry calls ToString on this result inside its own
            // try.
            return regValueEntry;
        }

        /// <summary>
        /// This method creates a new reg key register
        /// </summary>
        /// <param name="keyName">Registry key name</param>
        /// <param name="keyPath">key path</param>
        /// <param name="baseKey">HKey base</param>
        /// <returns>True If the key register was created, False if does not</returns>
        public static bool CreateKeyRegister(string keyName, string keyPath, NorvaLorTypeOfRegistryBase baseKey = NorvaLorTypeOfRegistryBase.HKeyLocalMachine)
        {
            bool keyCreated = false;

            // The root is resolved before the arguments are checked. It is a static handle, so
            // this opens nothing new.
            RegistryKey regBase = GetRegistryBaseKey(baseKey);

            if (!string.IsNullOrEmpty(keyName) && !string.IsNullOrEmpty(keyPath))
            {
                try
                {
                    // The parent is opened writable. If it is missing, CreateSubKey creates the
                    // whole path, including any missing intermediate keys, and returns it
                    // writable. For example, "Software\\A\\B", where only Software exists, creates
                    // both A and B.
                    RegistryKey regKey = regBase.OpenSubKey(keyPath, true);

                    if (regKey == null)
                    {
                        regKey = regBase.CreateSubKey(keyPath);
                    }

                    if (regKey != null)
                    {
                        // CreateSubKey also opens a key that already exists, so calling this for
                        // an existing key still returns true.
                        RegistryKey newRegKey = regKey.CreateSubKey(keyName);
                        if (newRegKey != null)
                        {
                            // The new key's handle is released at once, because only its existence
                            // was needed.
                            newRegKey.Dispose();
                            keyCreated = true;
                            TelneRioLogger.Logger.Debug("NorvaLorModifyRegistry.CreateKeyRegister: This reg key " + keyPath + "\\" + keyName + "  has been created.");
                        }
                        else
                        {
                            TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.CreateKeyRegister: This reg key " + keyPath + "\\" + keyName + "  has NOT been created.");
                        }

                        // The parent handle is disposed only after the child has been created
                        // through it.
                        regKey.Dispose();
                    }
                }
                catch (Exception readEx)
                {
                    TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.CreateKeyRegister:EXCEPTION Reading registry " + keyPath.ToUpper(CultureInfo.InvariantCulture) + "---> Msg: " + readEx.Message);
                }
            }
            else
            {
                TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.CreateKeyRegister: Some parameter is NULL");
            }

            return keyCreated;
        }

        /// <summary>
        /// This method create or modify and existing registry entry
        /// </summary>
        /// <param name="entryName">Registry entry name</param>
        /// <param name="entryValue">Registry entry value</param>
        /// <param name="keyPath">key path</param>
        /// <param name="valueType">Type of value to create</param>
        /// <param name="baseKey">HKey base</param>
        /// <returns>True if the entry was created or modified, False in otherwise</returns>
        public static bool CreateRegisterEntry(string entryName, object entryValue, string keyPath, RegistryValueKind valueType = RegistryValueKind.Unknown, NorvaLorTypeOfRegistryBase baseKey = NorvaLorTypeOfRegistryBase.HKeyLocalMachine)
        {
            bool regEntryCreatedOrModified = false;
            RegistryKey regBase = GetRegistryBaseKey(baseKey);

            // A null value is rejected along with empty names, because SetValue cannot store null.
            if (!string.IsNullOrEmpty(entryName) && !string.IsNullOrEmpty(keyPath) && entryValue != null)
            {
                try
                {
                    // The key is opened writable but is never created here. If keyPath is missing,
                    // the method logs an error and returns false, so call CreateKeyRegister first
                    // when the key may not exist.
                    using (RegistryKey regKey = regBase.OpenSubKey(keyPath, true))
                    {
                        if (regKey != null)
                        {
                            // With Unknown, SetValue infers the kind from the .NET type. For
                            // example, an int is stored as a DWORD and a string as a string value.
                            if (valueType.Equals(RegistryValueKind.Unknown))
                            {
                                regKey.SetValue(entryName, entryValue);
                            }
                            else
                            {
                                // With an explicit kind, a value that cannot be stored as that
                                // kind makes SetValue throw. The catch below turns that into
                                // false.
                                regKey.SetValue(entryName, entryValue, valueType);
                            }

                            // The value is read back through the process's own view, where it was
                            // written, and compared with Equals, so success means the stored value
                            // equals the one passed in; array values never compare equal this way.
                            object readBack = ReadRegisterEntry(entryName, keyPath, baseKey, RegistryView.Default);
                            // A worked case: writing the int 5 with kind String stores "5". That
                            // string does not equal the boxed int 5, so the method returns false
                            // even though the write took place.
                            if (readBack != null && readBack.Equals(entryValue))
                            {
                                regEntryCreatedOrModified = true;
                            }
                        }
                        else
                        {
                            TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.CreateRegisterEntry: This reg key " + keyPath + "  does not Exist.");
                        }
                    }
                }
                catch (Exception readEx)
                {
                    TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.CreateRegisterEntry:EXCEPTION Reading registry " + keyPath.ToUpper(CultureInfo.InvariantCulture) + "---> Msg: " + readEx.Message);
                }
            }
            else
            {
                TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.CreateRegisterEntry: Some parameter is NULL");
            }

            return regEntryCreatedOrModified;
        }

        /// <summary>
        /// This method counts all Registry key entries from a specific path
        /// </summary>
        /// <param name="keyPath">Registry Key Path</param>
        /// <param name="baseKey">HKey base</param>
        /// <returns>Number of Entries of a specific Reg Key Path</returns>
        public static int CountRegistryKeyEntries(string keyPath, NorvaLorTypeOfRegistryBase baseKey = NorvaLorTypeOfRegistryBase.HKeyLocalMachine)
        {
            int entryCount = 0;

            // An empty path returns 0 without any log entry, unlike the other methods.
            if (!string.IsNullOrEmpty(keyPath))
            {
                try
                {
                    RegistryKey regBase = GetRegistryBaseKey(baseKey);

                    using (RegistryKey regKey = regBase.OpenSubKey(keyPath))
                    {
                        if (regKey != null)
                        {
                            // A missing key, an empty path or an exception all give 0, which is
                            // the same as an existing key with no values.
                            entryCount = regKey.ValueCount;
                        }
                    }
                }
                catch (Exception readEx)
                {
                    TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.countRegistryKeyValues:EXCEPTION Reading registry " + keyPath.ToUpper(CultureInfo.InvariantCulture) + "---> Msg: " + readEx.Message);
                }
            }

            return entryCount;
        }

        /// <summary>
        /// This method counts all Registry sub-keys from a specific path
        /// </summary>
        /// <param name="keyPath">Registry Key Path</param>
        /// <param name="baseKey">HKey base</param>
        /// <returns>Number of Sub-keys of a specific Reg Key Path</returns>        
        public static int CountRegistrySonKeys(string keyPath, NorvaLorTypeOfRegistryBase baseKey = NorvaLorTypeOfRegistryBase.HKeyLocalMachine)
        {
            int subKeyCount = 0;

            if (!string.IsNullOrEmpty(keyPath))
            {
                try
                {
                    RegistryKey regBase = GetRegistryBaseKey(baseKey);

                    using (RegistryKey regKey = regBase.OpenSubKey(keyPath))
                    {
                        if (regKey != null)
                        {
                            // SubKeyCount counts only direct children of the key, not deeper
                            // descendants.
                            subKeyCount = regKey.SubKeyCount;
                        }
                    }
                }
                catch (Exception readEx)
                {
                    TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.countRegistrySubKeys:EXCEPTION Reading registry " + keyPath.ToUpper(CultureInfo.InvariantCulture) + "---> Msg: " + readEx.Message);
                }
            }

            return subKeyCount;
        }

        /// <summary>
        /// This method deletes a key register
        /// </summary>
        /// <param name="keyName">Registry key name</param>
        /// <param name="keyPath">key path</param>
        /// <param name="baseKey">HKey base</param>
        /// <returns>True if the key was deleted, false in otherwise</returns>
        public static bool DeleteKeyRegister(string keyName, string keyPath, NorvaLorTypeOfRegistryBase baseKey = NorvaLorTypeOfRegistryBase.HKeyLocalMachine)
        {
            bool keyDeleted = false;

            RegistryKey regBase = GetRegistryBaseKey(baseKey);

            if (!string.IsNullOrEmpty(keyName) && !string.IsNullOrEmpty(keyPath))
            {
                // For example, keyPath "Software\\Vendor" and keyName "App" give
                // "Software\\Vendor\\App", which is checked as one full path before the parent is
                // opened.
                string keyToExecute = keyPath + "\\" + keyName;

                // The existence check and the delete below both go through the process's own
                // view, so they reach the same key.
                if (ExistKeyRegister(keyToExecute, RegistryView.Default, baseKey))
                {
                    try
                    {
                        // The parent is opened writable because a subkey is deleted through its
                        // parent.
                        using (RegistryKey regKey = regBase.OpenSubKey(keyPath, true))
                        {
                            if (regKey != null)
                            {
                                // DeleteSubKey throws when the key still has subkeys. The catch
                                // then logs the error and returns false. Use DeleteKeyTreeRegister
                                // for keys that have children.
                                regKey.DeleteSubKey(keyName);
                                keyDeleted = true;
                            }
                        }
                    }
                    catch (Exception readEx)
                    {
                        TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.DeleteKeyRegister:EXCEPTION Reading registry " + keyPath.ToUpper(CultureInfo.InvariantCulture) + "---> Msg: " + readEx.Message);
                    }
                }
                else
                {
                    TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.DeleteKeyRegister:The key especified does not exist " + keyPath + "\\" + keyName);
                }
            }
            else
            {
                TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.DeleteKeyRegister: Some parameter is NULL");
            }

            return keyDeleted;
        }

        /// <summary>
        /// This method delete all container tree
        /// </summary>
        /// <param name="keyName">Registry key name</param>
        /// <param name="keyPath">key path</param>
        /// <param name="baseKey">HKey base</param>
        /// <returns>True if the key was deleted, false in otherwise</returns>
        public static bool DeleteKeyTreeRegister(string keyName, string keyPath, NorvaLorTypeOfRegistryBase baseKey = NorvaLorTypeOfRegistryBase.HKeyLocalMachine)
        {
            bool keyDeleted = false;

            RegistryKey regBase = GetRegistryBaseKey(baseKey);

            if (!string.IsNullOrEmpty(keyName) && !string.IsNullOrEmpty(keyPath))
            {
                string keyToExecute = keyPath + "\\" + keyName;

                // The same existence check as in DeleteKeyRegister. A missing key is logged and
                // reported as false instead of letting the delete throw.
                if (ExistKeyRegister(keyToExecute, RegistryView.Default, baseKey))
                {
                    try
                    {
                        using (RegistryKey regKey = regBase.OpenSubKey(keyPath, true))
                        {
                            if (regKey != null)
                            {
                                // DeleteSubKeyTree removes keyName together with all its
                                // descendant keys and their values.
                                regKey.DeleteSubKeyTree(keyName);
                                keyDeleted = true;
                            }
                        }
                    }
                    catch (Exception readEx)
                    {
                        TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.DeleteKeyTreeRegister:EXCEPTION Reading registry " + keyPath.ToUpper(CultureInfo.InvariantCulture) + "---> Msg: " + readEx.Message);
                    }
                }
                else
                {
                    TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.DeleteKeyTreeRegister:The key especified does not exist " + keyPath + "\\" + keyName);
                }
            }
            else
            {
                TelneRioLogger.Logger.Error("NorvaLorModifyRegistry.DeleteKeyTreeRegister: Some parameter is NULL");
            }

            return keyDeleted;
        }

        /// <summary>
        /// This method obtain the registry base key
        /// </summary>
        /// <param name="baseKey">HKey base</param>
        /// <returns>key base value</returns>        
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Designjet, Reviewed. It is OK")]
        private static RegistryKey GetRegistryBaseKey(NorvaLorTypeOfRegistryBase baseKey)
        {
            // LocalMachine is the starting value, so any enum value without a case below falls
            // back to HKEY_LOCAL_MACHINE.
            RegistryKey regBase = Registry.LocalMachine;

            // These static roots use the process's default view, so a 32-bit process on 64-bit
            // Windows sees the redirected 32-bit view.
            switch (baseKey)
            {
                case NorvaLorTypeOfRegistryBase.HKeyClassesRoot:
                    regBase = Registry.ClassesRoot;
                    break;
                case NorvaLorTypeOfRegistryBase.HKeyCurrentConfig:
                    regBase = Registry.CurrentConfig;
                    break;
                case NorvaLorTypeOfRegistryBase.HKeyCurrentUser:
                    regBase = Registry.CurrentUser;
                    break;
                case NorvaLorTypeOfRegistryBase.HKeyLocalMachine:
                    regBase = Registry.LocalMachine;
                    break;
                case NorvaLorTypeOfRegistryBase.HKeyUsers:
                    regBase = Registry.Users;
                    break;
                default:
                    break;
            }

            return regBase;
        }

        /// <summary>
        /// This method obtain the registry hive object
        /// </summary>
        /// <param name="baseKey">HKey base</param>
        /// <returns>key hive value</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Designjet, Reviewed. It is OK")]
        private static RegistryHive GetRegistryHiveKey(NorvaLorTypeOfRegistryBase baseKey)
        {
            // This mirrors GetRegistryBaseKey but yields a hive for OpenBaseKey. The two switches
            // must list the same cases so that an enum value maps to the same root on both paths,
            // and unlisted values again fall back to LocalMachine.
            RegistryHive hive = RegistryHive.LocalMachine;

            switch (baseKey)
            {
                case NorvaLorTypeOfRegistryBase.HKeyClassesRoot:
                    hive = RegistryHive.ClassesRoot;
                    break;
                case NorvaLorTypeOfRegistryBase.HKeyCurrentConfig:
                    hive = RegistryHive.CurrentConfig;
                    break;
                case NorvaLorTypeOfRegistryBase.HKeyCurrentUser:
                    hive = RegistryHive.CurrentUser;
                    break;
                case NorvaLorTypeOfRegistryBase.HKeyLocalMachine:
                    hive = RegistryHive.LocalMachine;
                    break;
                case NorvaLorTypeOfRegistryBase.HKeyUsers:
                    hive = RegistryHive.Users;
                    break;
                default:
                    break;
            }

            return hive;
        }
    }
}
