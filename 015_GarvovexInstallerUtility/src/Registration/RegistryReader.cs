/*
 * Holds three Uninstall key paths as constants and a private method that prints Windows Installer
 * products to the console. GetAllInstalledProducts passes bundleUpgradeCode as the first argument
 * to ProductInstallation.GetProducts across all user contexts, then prints each product's name,
 * version, install source and patches, numbering products and patches from 1.
 */
using System;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;

namespace Garvovex.Installer.Utility.Registration
{
    public class RegistryReader
    {
        /// <summary>
        /// Same path text as LocalMachine32BitKeyName; which hive it names depends on the
        /// RegistryKey the caller opens it under.
        /// </summary>
        public const string CurrentUserKeyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        public const string LocalMachine32BitKeyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        public const string LocalMachine64BitKeyName = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

        private static void GetAllInstalledProducts(string bundleUpgradeCode)
        {
            int id = 0;
            foreach (var product in ProductInstallation.GetProducts(bundleUpgradeCode, "s-1-1-0", UserContexts.All))
            {

                // The pre-increment makes numbering start at 1; patchid is reset to 0 for each
                // product.
                Console.WriteLine("Id: " + ++id);
                Console.WriteLine("Name: " + product.ProductName);
                Console.WriteLine("ProductVersion: " + product.ProductVersion);
                Console.WriteLine("Install Source: " + product.InstallSource);
                Console.WriteLine("Patches: ");
                int patchid = 0;
                foreach (
                    var patch in
                        PatchInstallation.GetPatches(null, product.ProductCode, "s-1-1-0", UserContexts.All,
                            PatchStates.All))
                {
                    Console.WriteLine("  " + ++patchid + ": " + patch.DisplayName);
                    Console.WriteLine("  Cache: " + patch.LocalPackage);
                }
                Console.WriteLine();
            }
        }
    }
}
