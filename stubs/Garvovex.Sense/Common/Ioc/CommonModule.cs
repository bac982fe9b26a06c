// Stand-in for the maker's common Autofac registrations: the framework pieces the service libraries (009, 010, 011)
// ask for by type and that nothing in the service registers (IoCContainer adds this module).
using Autofac;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.Common.Wrappers;
using Garvovex.Sense.Communication.Communication.Security;
using Garvovex.Sense.Communication.Communication.WebSocketProtocol;
using Garvovex.Sense.IO;

namespace Garvovex.Sense.Common.Ioc
{
    public class CommonModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<SecurityConfigurator>().As<ISecurityConfigurator>().SingleInstance();
            builder.RegisterType<WebSocketFactory>().As<IWebSocketFactory>().SingleInstance();
            builder.RegisterGeneric(typeof(TraceLogger<>)).As(typeof(ITraceLogger<>)).SingleInstance();
            builder.RegisterType<ThreadWrapper>().As<IThreadWrapper>();
            builder.RegisterType<FileAdapter>().AsSelf().SingleInstance();
            builder.RegisterType<AssemblyFactory>().As<IAssemblyFactory>().SingleInstance();
            builder.RegisterType<DirectorySystem>().As<IDirectorySystem>().SingleInstance();
        }
    }
}
