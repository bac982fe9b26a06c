// Stand-in for the maker's HTTP server layer: Autofac registrations of the pieces the service asks for by interface
// and that nothing in the service registers (the container set-up adds this module).
using Autofac;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Communication.REST.Server.Monitoring;
using Garvovex.Sense.Communication.Communication;

namespace Garvovex.Sense.Common.Communication.Server
{
    public class HttpServerModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<RESTEngineGlobalParameters>().As<IRESTEngineGlobalParameters>().SingleInstance();
            builder.RegisterType<RestPerformanceCounterPool>().As<IRestPerformanceCounterPool>().SingleInstance();
            builder.RegisterType<HttpRecorder>().As<IHttpRecorder>().SingleInstance();
            builder.RegisterType<HttpConnectionHandlerFactory>().As<IHttpConnectionHandlerFactory>();
            builder.RegisterType<HttpListenerWrapper>().As<IHttpListenerWrapper>();
            builder.RegisterType<GarvovexSenseClientCertificateValidator>().As<IGarvovexSenseClientCertificateValidator>().SingleInstance();
        }
    }
}
