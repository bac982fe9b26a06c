/*
 * Registers the repository Windows service when AssemblyInstaller runs over this assembly, which
 * RunInstaller(true) lets it discover. The service runs under the account of the user performing
 * the installation and starts automatically; its ServiceName must match the name Booter looks up.
 */
namespace Repository
{
	using System.ComponentModel;
	using System;
	using System.Configuration.Install;
    using System.ServiceProcess;
    using System.Diagnostics.CodeAnalysis;

    [RunInstaller(true)]
    public class QRSServiceInstaller : Installer
    {
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "This class is only used for installation, process will be terminated afterwards")]
        public QRSServiceInstaller()
        {
            var spi = new ServiceProcessInstaller
            {
                Account = ServiceAccount.User,
                Username = Environment.UserDomainName + "\\" + Environment.UserName,
                Password = null
            };

            var si = new ServiceInstaller
            {
                DisplayName = "Garvovex Sense Repository Service",
                ServiceName = "GarvovexSenseRepositoryService",
                StartType = ServiceStartMode.Automatic
            };

            Installers.AddRange(new Installer[] { spi, si });
        }
    }
}
