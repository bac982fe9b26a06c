/*
 * Scans this assembly and registers its classes under the interfaces they implement, so the
 * server, session and resolver are resolved by interface.
 */
using Autofac;

namespace Repository.WebSocketServer.IoC
{
    public class RepositoryWebSocketServerInjectionModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder
                .RegisterAssemblyTypes(ThisAssembly)
                .AsImplementedInterfaces();
        }
    }
}
