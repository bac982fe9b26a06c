using System;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;
using Garvovex.Installer.Utility.Interfaces;

namespace Garvovex.Installer.Utility.Registration
{
    /// <summary>
    /// Asks Windows Installer for the installed products, the same way RegistryReader lists them.
    /// </summary>
    public class WindowsInstallerWrapper : IWindowsInstallerWrapper
    {
        public Version GetInstalledVersion(string productCode)
        {
            var product = ProductInstallation.GetProducts(productCode, "s-1-1-0", UserContexts.All).FirstOrDefault();
            return product?.ProductVersion;
        }
    }
}
