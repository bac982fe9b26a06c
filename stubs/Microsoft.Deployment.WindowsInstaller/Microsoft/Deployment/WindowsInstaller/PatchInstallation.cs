// Stand-in for Microsoft.Deployment.WindowsInstaller.PatchInstallation (Windows Installer host library).
// There is no Windows Installer here: a product's patches are the Uninstall entries whose ParentKeyName names it.
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Microsoft.Deployment.WindowsInstaller
{
    public class PatchInstallation
    {
        public string DisplayName { get; private set; }
        public string LocalPackage { get; private set; }

        /// <summary>
        /// This stub ignores userSid, context and filter; the Windows Installer library uses them
        /// to restrict the patches returned by user, install context and patch state.
        /// </summary>
        public static IEnumerable<PatchInstallation> GetPatches(string patchCode, string targetProductCode, string userSid, UserContexts context, PatchStates filter)
        {
            using (var uninstall = Registry.LocalMachine.OpenSubKey(ProductInstallation.UninstallKeyName))
            {
                if (uninstall == null) yield break;
                foreach (var name in uninstall.GetSubKeyNames())
                {
                    if (patchCode != null && !name.Equals(patchCode, StringComparison.OrdinalIgnoreCase)) continue;
                    using (var key = uninstall.OpenSubKey(name))
                    {
                        var parent = key.GetValue("ParentKeyName") as string;
                        if (parent == null || (targetProductCode != null && !parent.Equals(targetProductCode, StringComparison.OrdinalIgnoreCase))) continue;
                        yield return new PatchInstallation
                        {
                            DisplayName = key.GetValue("DisplayName") as string,
                            LocalPackage = key.GetValue("LocalPackage") as string
                        };
                    }
                }
            }
        }
    }
}
