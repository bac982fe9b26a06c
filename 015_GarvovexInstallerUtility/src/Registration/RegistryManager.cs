/*
 * Wraps Microsoft.Win32 registry access for the installer: finding a subkey by name, reading
 * multi-string or string values, writing values, deleting keys, and counting subkeys or values.
 * Most methods catch exceptions, log them through Logger and return a fallback (null, an empty
 * string, false or 0), so callers must check return values instead of catching.
 * RegisterInstallation builds an uninstall entry under the Wow6432Node Uninstall key by calling
 * WriteKey once per value. UnregisterInstallation removes that entry with DeleteSubKeyTree, and
 * GetRelatedInstallation finds it with ReadKey and reads it back with ReadValue.
 */
using System;
using Microsoft.Win32;
using Garvovex.Installer.Utility.FileSystem;
using Garvovex.Installer.Utility.Interfaces;
using Garvovex.Installer.Utility.Logging;

namespace Garvovex.Installer.Utility.Registration
{
    public class RegistryManager : IRegistryManager
    {
        /// <summary>
        /// Returns the key name if a subkey with that name exists, otherwise null.
        /// </summary>
        public string ReadKey(RegistryKey baseKey, string subKey, string keyName)
        {
            // The subkey is opened outside the try, so an exception thrown while opening the path
            // reaches the caller instead of being logged. A missing subKey gives null and falls
            // through to return null.
            var parent = baseKey.OpenSubKey(subKey);

            try
            {
                if (parent != null)
                {
                    var subKeyNames = parent.GetSubKeyNames();

                    // The match ignores case, but the method returns the caller's keyName, not the
                    // stored name: asking for "foo" when "Foo" exists returns "foo".
                    foreach (var name in subKeyNames)
                        if (name.Equals(keyName, StringComparison.InvariantCultureIgnoreCase))
                            return keyName;
                }
            }
            catch (System.Security.SecurityException)
            {
                Logger.AppendToLog(string.Format("Error! The user does not does not have the permissions required to read from the Registry Key '{0}'.", keyName));
            }
            catch (UnauthorizedAccessException)
            {
                Logger.AppendToLog(string.Format("Error! The user does not have the necessary Registry rights to read key '{0}'.", keyName));
            }
            catch (ObjectDisposedException)
            {
                Logger.AppendToLog(string.Format("Error! The Registry Key '{0}' that contains the specified value is closed.", keyName));
            }
            catch (System.IO.IOException ex)
            {
                Logger.AppendToLog(string.Format("Error! The Registry Key '{0}' that contains the specified value has been marked for deletion. Details '{1}'.", keyName, ex.Message));
            }
            catch (Exception ex)
            {
                Logger.AppendToLog(string.Format("Error! Reading Registry Key '{0}' failed. Details: '{1}'.", keyName, ex.Message));
            }

            // Reached when the parent is missing, no name matches, or an exception was logged.
            return null;
        }

        /// <summary>
        /// Reads a multi-string value, or returns null.
        /// </summary>
        public string[] ReadKeys(RegistryKey baseKey, string subKey, string keyName)
        {
            var parent = baseKey.OpenSubKey(subKey);

            try
            {
                if (parent != null)
                {
                    // GetValueKind throws when keyName does not exist; that exception is caught,
                    // logged, and null is returned.
                    var names = parent.GetValueKind(keyName);
                    // Only a MultiString value is returned; any other kind gives null. The value
                    // is fetched as keyName.ToUpper(), which still matches because registry value
                    // names are case-insensitive.
                    if (names.Equals(RegistryValueKind.MultiString))
                        return (string[])parent.GetValue(keyName.ToUpper());
                }
            }
            catch (Exception ex)
            {
                Logger.AppendToLog(string.Format("Error! Reading Registry Key '{0}' failed. Details: '{1}'.", keyName, ex.Message));
            }

            return null;
        }
        
        /// <summary>
        /// Sets the specified name/value pair.
        /// </summary>
        /// <param name="baseKey">The key we want to write in</param>
        /// <param name="subKey">The subkey we want to write in</param>
        /// <param name="keyName">The key we want to create</param>
        public string WriteKey(RegistryKey baseKey, string subKey, string keyName, string valueName, object value, RegistryValueKind registryValueKind)
        {
            try
            {
                // The parent is opened only to confirm that subKey exists and to build the path;
                // the write itself goes through Registry.SetValue, which needs a full path that
                // starts with the root name.
                var parent = baseKey.OpenSubKey(subKey);
                // RegistryKey.ToString gives the key's full name, such as
                // HKEY_LOCAL_MACHINE\SOFTWARE\...\Uninstall, so fullPath is that name plus
                // \keyName. Registry.SetValue creates keyName if it does not exist.
                var fullPath = $"{parent}\\{keyName}";

                if (parent != null)
                {
                    var existentKey = ReadKey(baseKey, subKey, keyName);

                    // Set the key
                    Registry.SetValue(fullPath, valueName, value, registryValueKind);
                    parent.Close();
                    // Returns keyName on success. A missing subKey or any exception gives
                    // string.Empty, which RegisterInstallation treats as failure for its first
                    // write.
                    return keyName;
                }
            }
            catch (Exception ex)
            {

                Logger.AppendToLog(string.Format("Error! Writing Registry Key '{0}' failed. Details: '{1}'.", keyName, ex.Message));
            }

            return string.Empty;
        }


        /// <summary>
        /// Deletes the specified subkey of the given key.
        /// </summary>
        public bool DeleteKey(RegistryKey baseKey, string subKey, string keyName)
        {
            try
            {
                // Opened writable because DeleteSubKey needs write access on the parent.
                var parent = baseKey.OpenSubKey(subKey, true);

                if (parent != null)
                {
                    var subKeyNames = parent.GetSubKeyNames();

                    // The scan ignores case, and DeleteSubKey receives the caller's spelling,
                    // which the registry also matches without regard to case. DeleteSubKey throws
                    // if the key has subkeys of its own; that exception is caught and logged
                    // below.
                    foreach (var name in subKeyNames)
                        if (name.Equals(keyName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            parent.DeleteSubKey(keyName);
                            Logger.AppendToLog(string.Format("The Registry Key '{0}' has been deleted in '{1}.", keyName, baseKey));
                        }
                }
                else
                {
                    Logger.AppendToLog(string.Format("The Registry Sub Key for '{0}' does not exists in '{1}.", keyName, baseKey));
                }

                // Also returns true when the parent or the named key does not exist; only an
                // exception gives false.
                return true;
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.AppendToLog(string.Format("Error! The user does not have the necessary Registry rights to delete key '{0}'. Details: {1}", keyName, ex.Message));
            }
            catch (Exception ex)
            {

                Logger.AppendToLog(string.Format("Error! Deleting Registry Key '{0}' failed. Details '{1}'.", keyName, ex.Message));
            }

            return false;
        }

        /// <summary>
        /// Reads the specified value as a string, or returns an empty string.
        /// </summary>
        public string ReadValue(RegistryKey baseKey, string subKey, string keyName)
        {
            try
            {
                // The using block disposes the opened key on every path. A missing subKey, a
                // missing value and a failed read all return string.Empty, so callers cannot tell
                // them apart.
                using (var parent = baseKey.OpenSubKey(subKey))
                {

                    if (parent != null)
                    {
                        var obj = parent.GetValue(keyName);

                        if (obj == null) return string.Empty;

                        // A DWord turns into decimal text, for example 4 becomes "4", which
                        // DoServiceStateValidation depends on. A MultiString gives the array's
                        // type name rather than its contents.
                        return obj.ToString();
                    }
                }
            }
            catch (System.Security.SecurityException)
            {
                Logger.AppendToLog(string.Format("Error! The user does not does not have the permissions required to read from the Registry Key '{0}'.", keyName));
            }
            catch (UnauthorizedAccessException)
            {
                Logger.AppendToLog(string.Format("Error! The user does not have the necessary Registry rights to read key '{0}'.", keyName));
            }
            catch (ObjectDisposedException)
            {
                Logger.AppendToLog(string.Format("Error! The Registry Key '{0}' that contains the specified value is closed.", keyName));
            }
            catch (System.IO.IOException ex)
            {
                Logger.AppendToLog(string.Format("Error! The Registry Key '{0}' that contains the specified value has been marked for deletion. Details '{1}'.", keyName, ex.Message));
            }
            catch (Exception ex)
            {
                Logger.AppendToLog(string.Format("Error! Reading Registry Key '{0}' failed. Details: '{1}'.", keyName, ex.Message));
            }

            return string.Empty;
        }

        /// <summary>
        /// Deletes the specified subkey tree
        /// </summary>
        public bool DeleteSubKeyTree(RegistryKey baseKey, string subKey)
        {
            try
            {
                // The open only tests whether subKey exists. When it is missing nothing is
                // deleted, but the success line is still logged and true is returned.
                var userKey = baseKey.OpenSubKey(subKey);

                if (userKey != null)
                    baseKey.DeleteSubKeyTree(subKey);

                Logger.AppendToLog(string.Format("Deleted subKey '{0}'.", subKey));
                return true;
            }
            catch (Exception ex)
            {
                Logger.AppendToLog(string.Format("Error! Deleting Registry subkey tree '{0}' failed. Details '{1}'.", subKey, ex.Message));
            }

            return false;
        }

        /// <summary>
        /// Get the number of subkeys
        /// </summary>
        public int SubKeyCount(RegistryKey baseKey, string subKey)
        {
            try
            {
                // Returns 0 both for a key with no subkeys and for a missing or unreadable key.
                var parent = baseKey.OpenSubKey(subKey);

                if (parent != null)
                {
                    return parent.SubKeyCount;
                }
            }
            catch (Exception ex)
            {
                Logger.AppendToLog(string.Format("Error! Retriving subkeys of '{0}' failed. Details '{1}'.", subKey, ex.Message));
            }

            return 0;
        }

        /// <summary>
        /// Counts the values, not the subkeys, directly under subKey; gives 0 for an empty, missing
        /// or unreadable key.
        /// </summary>
        public int KeyValueCount(RegistryKey baseKey, string subKey)
        {
            try
            {
                var parent = baseKey.OpenSubKey(subKey);

                if (parent != null)
                {
                    return parent.ValueCount;
                }
            }
            catch (Exception ex)
            {
                Logger.AppendToLog(string.Format("Error! Retriving keys of '{0}' failed. Details '{1}'.", subKey, ex.Message));
            }

            return 0;
        }

        /// <summary>
        /// <see cref="IRegistryManager"/>
        /// </summary>
        public bool RegisterInstallation(InstallationFile installationFile, string productName, string id, string bundleUpgradeCode, string bundleVersion, string displayName, string baselineDisplayName)
        {
            try
            {
                // Every entry goes under productName in HKLM's Wow6432Node Uninstall key, the list
                // the log line below calls Programs and Features.
                var baseKey = Registry.LocalMachine;
                var uninstallSubKey = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

                // Paths come from a fixed Package Cache root plus id and the file name: id "{X}"
                // with file "setup.exe" gives C:\ProgramData\Package Cache\{X}\setup.exe, which
                // defaultValue wraps in quotes.
                var pacakgeCacheFullPath = $@"C:\ProgramData\Package Cache\{id}\{installationFile.Name}";
                var defaultValue = $"\"{pacakgeCacheFullPath}\"";
                var displayIconPath = $@"C:\ProgramData\Package Cache\{id}";
                var displayIcon = $@"C:\ProgramData\Package Cache\{id}\{installationFile.Name}";

                #region Values

                // Declared as object so they pass straight to WriteKey's object parameter, where
                // the DWord kind stores them as 1.
                object installed = 1;
                var parentDisplayName = string.Empty;
                object noModify = 1;
                object resume = 1;
                // The quiet variant is the quoted path followed by " uninstall"; UninstallString
                // is the quoted path alone.
                var quietUninstallString = $"{defaultValue} uninstall";
                object noRepair = 1;
                var uninstallString = $"{defaultValue}";

                #endregion

                #region Sub key

                // An empty valueName targets the key's default value, so this first call creates
                // productName's key and sets its default to an empty string. It is the only write
                // whose result is checked.
                if (string.IsNullOrEmpty(WriteKey(baseKey, uninstallSubKey, productName, "", "", RegistryValueKind.String)))
                {
                    Logger.AppendToLog(string.Format("Error! Could not create Registry Key '{0}' in '{1}'.", productName, uninstallSubKey));
                    return false;
                }

                #endregion

                #region Values

                // Each call reopens the Uninstall key and writes one value into the productName
                // key created above.
                WriteKey(baseKey, uninstallSubKey, productName, "DisplayIcon", displayIcon, RegistryValueKind.String);
                WriteKey(baseKey, uninstallSubKey, productName, "DisplayName", displayName, RegistryValueKind.String);
                WriteKey(baseKey, uninstallSubKey, productName, "DisplayVersion", installationFile.ProductVersion, RegistryValueKind.String);
                WriteKey(baseKey, uninstallSubKey, productName, "EstimatedSize", installationFile.Size, RegistryValueKind.DWord);
                WriteKey(baseKey, uninstallSubKey, productName, "Installed", installed, RegistryValueKind.DWord);
                WriteKey(baseKey, uninstallSubKey, productName, "NoModify", noModify, RegistryValueKind.DWord);
                WriteKey(baseKey, uninstallSubKey, productName, "ParentDisplayName", baselineDisplayName, RegistryValueKind.String);
                WriteKey(baseKey, uninstallSubKey, productName, "ParentKeyName", baselineDisplayName, RegistryValueKind.String);
                WriteKey(baseKey, uninstallSubKey, productName, "Publisher", installationFile.CompanyName, RegistryValueKind.String);
                WriteKey(baseKey, uninstallSubKey, productName, "QuietUninstallString", quietUninstallString, RegistryValueKind.String);
                WriteKey(baseKey, uninstallSubKey, productName, "Resume", resume, RegistryValueKind.DWord);
                WriteKey(baseKey, uninstallSubKey, productName, "UninstallString", uninstallString, RegistryValueKind.String);
                // DateTime.Now is written with String kind, so the stored text is the DateTime's
                // ToString output in the current culture.
                WriteKey(baseKey, uninstallSubKey, productName, "InstallDate", DateTime.Now, RegistryValueKind.String);
                WriteKey(baseKey, uninstallSubKey, productName, "ReleaseType", "Update", RegistryValueKind.String);
                WriteKey(baseKey, uninstallSubKey, productName, "NoRepair", 1, RegistryValueKind.DWord);
                // MultiString values need a string array, so single ids are wrapped in one-element
                // arrays: BundleUpgradeCode holds id, and BundlePatchCode holds bundleUpgradeCode.
                WriteKey(baseKey, uninstallSubKey, productName, "BundleUpgradeCode", new[] { id }, RegistryValueKind.MultiString);
                WriteKey(baseKey, uninstallSubKey, productName, "BundleVersion", bundleVersion, RegistryValueKind.String);
                WriteKey(baseKey, uninstallSubKey, productName, "BundleCachePath", pacakgeCacheFullPath, RegistryValueKind.String);
                WriteKey(baseKey, uninstallSubKey, productName, "BundleProviderKey", id, RegistryValueKind.String);
                WriteKey(baseKey, uninstallSubKey, productName, "BundlePatchCode", new[] { bundleUpgradeCode }, RegistryValueKind.MultiString);
                // GetRelatedInstallation reads this value back as the entity's Id.
                WriteKey(baseKey, uninstallSubKey, productName, "GarvovexInstallerId", id, RegistryValueKind.String);

                #endregion

                Logger.AppendToLog(string.Format("Entry added to Programs and Features with path '{0}', DisplayName '{1}' and DisplayVersion '{2}'.", displayIconPath, displayName, installationFile.ProductVersion));
            }
            catch (Exception ex)
            {
                // Any exception here, for example from a null installationFile while the paths are
                // built, is logged and gives false.
                Logger.AppendToLog(string.Format("Error! Could not add to Program and Features. Details '{0}'.", ex.Message));
                return false;
            }

            // True only means the product key was written and no exception escaped. Individual
            // value writes may still have failed.
            return true;
        }

        /// <summary>
        /// <see cref="IRegistryManager"/>
        /// </summary>
        public bool UnregisterInstallation(string productName)
        {
            // Removes the whole productName key with all its values in one call; through
            // DeleteSubKeyTree, a key that is already missing still returns true.
            var baseKey = Registry.LocalMachine;
            var subKey = $@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{productName}";

            Logger.AppendToLog(string.Format("Will unregister product '{0}' from '{1}'.", productName, baseKey.Name));
            return DeleteSubKeyTree(baseKey, subKey);
        }

        /// <summary>
        /// <see cref="IRegistryManager"/>
        /// </summary>
        public InstallerEntity GetRelatedInstallation(string productName)
        {
            var installedProductKey = Registry.LocalMachine;
            var topSubKey = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

            // ReadKey's case-insensitive match returns productName itself, so the subkey path
            // below uses the caller's spelling.
            var bundleSubKey = ReadKey(installedProductKey, topSubKey, productName);

            // Null means there is no entry under that name, or a read error was logged.
            if (string.IsNullOrEmpty(bundleSubKey))
                return null;

            var subKey = topSubKey + "\\" + bundleSubKey;
            // Each missing value comes back as an empty string, so an entry without
            // GarvovexInstallerId yields an entity with an empty Id rather than null.
            var productId = ReadValue(installedProductKey, subKey, "GarvovexInstallerId");
            var bundleVersion = ReadValue(installedProductKey, subKey, "BundleVersion");
            var uninstallString = ReadValue(installedProductKey, subKey, "UninstallString");
            var displayName = ReadValue(installedProductKey, subKey, "DisplayName");

            var installerEntity = new InstallerEntity()
            {
                Id = productId,
                Name = displayName,
                Version = bundleVersion,
                UninstallString = uninstallString
            };

            return installerEntity;
        }
    }
}
