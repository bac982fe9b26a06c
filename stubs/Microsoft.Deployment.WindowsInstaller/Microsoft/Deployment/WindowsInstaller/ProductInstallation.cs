// Stand-in for Microsoft.Deployment.WindowsInstaller.ProductInstallation (Windows Installer host library).
// There is no Windows Installer here: products are the entries of the machine's Uninstall list in the registry.
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Microsoft.Deployment.WindowsInstaller
{
    public class ProductInstallation
    {
        internal const string UninstallKeyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        public string ProductCode { get; private set; }
        public string ProductName { get; private set; }
        public Version ProductVersion { get; private set; }
        public string InstallSource { get; private set; }

        /// <summary>
        /// The product with the given code, or every product when productCode is null.
        /// </summary>
        public static IEnumerable<ProductInstallation> GetProducts(string productCode, string userSid, UserContexts context)
        {
            using (var uninstall = Registry.LocalMachine.OpenSubKey(UninstallKeyName))
            {
                if (uninstall == null) yield break;
                foreach (var name in uninstall.GetSubKeyNames())
                {
                    if (productCode != null && !name.Equals(productCode, StringComparison.OrdinalIgnoreCase)) continue;
                    using (var key = uninstall.OpenSubKey(name))
                    {
                        Version version;
                        Version.TryParse(key.GetValue("DisplayVersion") as string, out version);
                        yield return new ProductInstallation
                        {
                            ProductCode = name,
                            ProductName = key.GetValue("DisplayName") as string,
                            ProductVersion = version,
                            InstallSource = key.GetValue("InstallSource") as string
                        };
                    }
                }
            }
        }
    }
}
