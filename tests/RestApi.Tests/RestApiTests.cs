/*
 * Starts a REST engine on a free loopback port from a small container, maps one of
 * RestApiConfigurator's route sets under a base path, and calls it over plain HTTP. Each test
 * registers only the resource implementations it needs. The tests check the ping answer, that
 * every mapped handler yields parsed methods and an unknown path gives 404, and the names in the
 * enum description output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Autofac;
using Garvovex.Sense.Common.Communication.REST.Configuration;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Resource;
using Xunit;

namespace RestApi.Tests
{
    public class RestApiTests
    {
        /// <summary>
        /// A static constructor runs once, before any test in the class, so the variables are set
        /// before any engine is created.
        /// </summary>
        static RestApiTests()
        {
            // The engines listen on this machine over plain http.
            Environment.SetEnvironmentVariable("HttpListenerHost", "127.0.0.1");
            Environment.SetEnvironmentVariable("HttpListenerScheme", "http");
        }

        // SSL ping: /ssl/ping is answered by the service's PingResource, mapped by RestApiConfigurator.Ping.
        [Fact]
        public async Task PingAnswersThroughItsResource()
        {
            // Only PingResource from the configurator's assembly is registered, as its interfaces.
            using (var engine = Engine(builder => builder.RegisterAssemblyTypes(typeof(RestApiConfigurator).Assembly).Where(t => t.Name == "PingResource").AsImplementedInterfaces(),
                       "/ssl", RestApiConfigurator.Ping.RegisterRoutes, out var port))
            using (var http = new HttpClient())
            {
                var response = await http.GetAsync($"http://127.0.0.1:{port}/ssl/ping");
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                // The body is a JSON string, hence the quotes around the text.
                Assert.Equal("\"Ping successful.\"", await response.Content.ReadAsStringAsync());
            }
        }

        // Every handler RestApiConfigurator.Main maps gets its routes under /qrs; a path none of them holds is 404.
        [Fact]
        public async Task MainRoutesAreMapped()
        {
            // No resource implementation is registered. The checks look only at the parsed route
            // table and at a path that no route holds.
            using (var engine = Engine(builder => { }, "/qrs", RestApiConfigurator.Main.RegisterRoutes, out var port))
            using (var http = new HttpClient())
            {
                Assert.Contains(engine.Configuration.ParsedMethods.Methods, m => m.ResourceType == typeof(IAboutResource) && m.Route == "/about");
                // One route mapping per distinct resource type among the parsed methods. Each
                // mapped handler yields at least one method, and no method comes from a type
                // outside the mappings.
                Assert.Equal(engine.Configuration.Routes.Mappings.Count, engine.Configuration.ParsedMethods.Methods.Select(m => m.ResourceType).Distinct().Count());
                Assert.Equal(HttpStatusCode.NotFound, (await http.GetAsync($"http://127.0.0.1:{port}/qrs/nosuchresource")).StatusCode);
            }
        }

        // /qrs/about/api/enums: each enum of the model with the model properties that use it, named by their declaring type.
        [Fact]
        public async Task EnumDescriptionsNameTheirUsages()
        {
            using (var engine = Engine(builder => builder.RegisterAssemblyTypes(typeof(RestApiConfigurator).Assembly).Where(t => t.Name == "AboutAPIResource").AsImplementedInterfaces(), "/qrs", RestApiConfigurator.Main.RegisterRoutes, out var port))
            using (var http = new HttpClient())
            {
                var response = await http.GetAsync($"http://127.0.0.1:{port}/qrs/about/api/enums");
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                // The usage is named by its declaring type followed by the property name.
                Assert.Contains("\"UserDirectory.SerializationContext\"", await response.Content.ReadAsStringAsync());
            }
        }

        /// <summary>
        /// Registers the factory, then the caller's types, takes a free port, creates the engine
        /// under basePath, maps routes and starts it. The caller disposes the engine.
        /// </summary>
        private static IRESTEngine Engine(Action<ContainerBuilder> register, string basePath, Action<IRESTEngine, IDictionary<Type, Func<bool>>> registerRoutes, out int port)
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<RESTEngineFactory>().AsImplementedInterfaces();
            register(builder);
            port = FreePort();
            var engine = builder.Build().Resolve<IRESTEngineFactory>().Create(basePath, port, "Test", true);
            // Routes are mapped before Start. The dictionary argument is passed as null.
            registerRoutes(engine, null);
            engine.Start();
            return engine;
        }

        private static int FreePort()
        {
            // Port 0 makes the OS choose a free port, which is released for the engine to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
