// Stand-in for the maker's Garvovex.Sense.Common.Ioc.QVCommonInjectionModule: registers the maker's common services
// that the program resolves and that none of its own modules registers.
using Autofac;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.Common.Security.Certificates;
using Garvovex.Sense.Common.Security.Logging;
using Garvovex.Sense.Common.Security.Privileges;
using Garvovex.Sense.Common.Timers;
using Garvovex.Sense.Common.Wrappers;
using Garvovex.Sense.Communication;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Communication.Security.Certificates;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging.Configuration;
using Garvovex.Sense.Net.Dns;

namespace Garvovex.Sense.Common.Ioc
{
    public class QVCommonInjectionModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<WorkScope>().As<IWorkScope>();
            builder.RegisterType<LogMaster>().As<ILogMaster>().SingleInstance();
            builder.RegisterGeneric(typeof(TraceLogger<>)).As(typeof(ITraceLogger<>)).SingleInstance();
            builder.RegisterType<AppSettingsUtil>().As<IAppSettingsUtil>().SingleInstance();
            builder.RegisterType<FileAdapter>().AsSelf().SingleInstance();
            builder.RegisterType<AssemblyFactory>().As<IAssemblyFactory>().SingleInstance();
            builder.RegisterType<ThreadWrapper>().As<IThreadWrapper>();
            builder.RegisterType<SystemPrivileges>().As<ISystemPrivileges>().SingleInstance();
            builder.RegisterType<OneShotTimer>().As<IOneShotTimer>();
            builder.RegisterType<Dns>().As<IDns>().SingleInstance();
            builder.RegisterType<SystemFolderInformation>().As<ISystemFolderInformation>().SingleInstance();
            builder.RegisterType<FileSystem>().As<IFileSystem>().SingleInstance();
            builder.RegisterType<FileInformation>().As<IFileInformation>();
            builder.RegisterType<ConfigurationUtil>().As<IConfigurationUtil>();
            builder.RegisterType<Garvovex.Sense.Logging.QSLogManager>().As<IQSLogManagerBase>();
            builder.RegisterType<SetupLogFileSecurityAlgorithms>().As<ISetupLogFileSecurityAlgorithms>();
            builder.RegisterType<HostFileInitializer>().As<IHostFileInitializer>();
            builder.RegisterType<DnsHandler>().As<IDnsHandler>().SingleInstance();
            builder.RegisterType<LocalHostInfoPersistence>().As<ILocalHostInfoPersistence>().SingleInstance();
            builder.RegisterType<QLogsConnectionStringProvider>().As<IQLogsConnectionStringProvider>().SingleInstance();
            builder.RegisterType<DateTimeProvider>().As<IDateTimeProvider>().SingleInstance();
            builder.RegisterType<Lef.LefParser>().As<Lef.ILefParser>().SingleInstance();
            builder.RegisterType<LEF.QSLEFParser>().As<LEF.IQSLEFParser>().SingleInstance();
            builder.RegisterType<CertificateFiles>().AsSelf().SingleInstance();
            builder.RegisterType<CertificatesInstalled>().As<ICertificatesInstalled>().SingleInstance();
            builder.RegisterType<CertSetup>().As<ICertSetup>().SingleInstance();
            builder.RegisterType<SecuritySetup>().As<ISecuritySetup>().SingleInstance();
            builder.RegisterType<CertPackage>().AsSelf();
            builder.RegisterType<ParallelWrapper>().As<IParallelWrapper>().SingleInstance();
            builder.RegisterType<PathTraversalChecker>().As<IPathTraversalChecker>().SingleInstance();
            builder.RegisterType<Communication.SAML.HttpHeaderParser>().As<Communication.SAML.IHttpHeaderParser>().SingleInstance();
            builder.RegisterType<Communication.SAML.EntityDescriptorFactory>().As<Communication.SAML.IEntityDescriptorFactory>().SingleInstance();
            builder.RegisterType<Communication.SAML.EntitiesDescriptorFactory>().As<Communication.SAML.IEntitiesDescriptorFactory>().SingleInstance();
            builder.RegisterType<Communication.SAML.SamlValidatorFactory>().As<Communication.SAML.ISamlValidatorFactory>().SingleInstance();
            builder.RegisterType<Garvovex.Sense.Communication.Communication.Engine.EngineConnectivity>().As<Garvovex.Sense.Communication.Communication.Engine.IEngineConnectivity>().SingleInstance();
            builder.RegisterType<AssemblyGeneration.ContainerUpdater>().As<AssemblyGeneration.IContainerUpdater>().SingleInstance();
        }
    }
}
