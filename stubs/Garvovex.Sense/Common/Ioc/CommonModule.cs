// Stand-in for the maker's common Autofac registrations: the websocket and directory pieces the service libraries
// (009, 011) ask for by type and that neither the service nor QVCommonInjectionModule registers (IoCContainer adds
// this module).
using Autofac;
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
            builder.RegisterType<DirectorySystem>().As<IDirectorySystem>().SingleInstance();
        }
    }
}
