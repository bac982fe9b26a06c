/*
 * Each test builds its own Autofac container, resolves the server from it, starts the server on a
 * free loopback port, and stops it in a finally block. The first test tries an upgrade with no
 * headers and expects the connect to throw. It then connects with both headers, sends one text
 * frame and expects the echo handler's prefixed reply within ten seconds. The second test hands
 * the container a notifier that is slow to subscribe. It closes the client right after the
 * handshake and waits for that notifier's Disposed signal.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Communication.Communication.WebSocketProtocol;
using Garvovex.Sense.Logging;
using Moq;
using Repository.Domain.Logging;
using Repository.WebSocketServer;
using Repository.WebSocketServer.Interfaces;
using Repository.WebSocketServer.IoC;
using ChangeType = Repository.Domain.Model.ChangeType;
using Xunit;

namespace Services.Tests
{
    /// <summary>
    /// The websocket server the service runs on this machine (4239): only upgrades carrying valid
    /// proxy and user headers become sessions, and a session answers each message through the
    /// message handler resolved for it; a session that closes, even while it starts, is disposed.
    /// </summary>
    public class OldWebSocketServerTests
    {
        /// <summary>
        /// The handler the container resolves for a session. It answers each message with "reply:"
        /// followed by the message, so the reply can be matched exactly, and it keeps the session
        /// id it was activated with.
        /// </summary>
        private class EchoHandler : IRepositoryWebSocketMessageHandler
        {
            public Guid SessionId { get; private set; }
            public Task<string> ProcessMessageAsync(string message) => Task.FromResult("reply:" + message);
            public void ActivateForSession(Guid sessionId, IRepositoryWebSocketSessionNotifier notifier, ICallContext callContext) => SessionId = sessionId;
            public void Dispose() { }
        }

        /// <summary>Takes a moment to take a session's subscription, as a busy notifier may; tells when it is disposed.</summary>
        private class SlowNotifier : IRepositoryWebSocketSessionNotifier
        {
            /// <summary>
            /// Set by Dispose. The closing test waits on it with a ten-second timeout instead of
            /// polling.
            /// </summary>
            public readonly ManualResetEventSlim Disposed = new ManualResetEventSlim();
            /// <summary>
            /// Adding a handler sleeps one second, so a session that subscribes while it starts is
            /// still starting when the client closes. Removing a handler does nothing.
            /// </summary>
            public event EventHandler<string> Notification { add { Thread.Sleep(1000); } remove { } }
            /// <summary>
            /// Hands out a fresh handle for each registration and reports each unregistration as
            /// done.
            /// </summary>
            public Guid RegisterListener(string typeName, Guid id, Guid sessionId, ChangeType changeType, string filter, string propertyName, string conditionFilter) => Guid.NewGuid();
            public bool UnregisterListener(Guid handle) => true;
            public void Dispose() => Disposed.Set();
        }

        /// <summary>
        /// Combines the server's own injection module with the real websocket factory, trace logger
        /// and call context. The log manager and the call context initializer are mocked, and the
        /// given notifier and the echo handler are added.
        /// </summary>
        private static IContainer Build(IRepositoryWebSocketSessionNotifier notifier)
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<RepositoryWebSocketServerInjectionModule>();
            builder.RegisterType<WebSocketFactory>().As<IWebSocketFactory>();
            builder.RegisterType<TraceLogger<TraceLogFacility>>().As<ITraceLogger<TraceLogFacility>>();
            // DefaultValue.Mock makes members of the log manager mock that return interfaces hand
            // back further mocks instead of null.
            builder.RegisterInstance(new Mock<IQSLogManager> { DefaultValue = DefaultValue.Mock }.Object);
            // Registered as an instance, so the test holds the same notifier object the sessions
            // are given and can watch its Disposed signal.
            builder.RegisterInstance(notifier);
            builder.RegisterInstance(new Mock<ICallContextInitializer>().Object);
            builder.RegisterType<CallContext>().As<ICallContext>();
            builder.RegisterType<EchoHandler>().As<IRepositoryWebSocketMessageHandler>();
            return builder.Build();
        }

        /// <summary>
        /// Binding to port 0 lets the operating system pick an unused loopback port. The port is
        /// read back and then released for the server to bind.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Both headers are what an accepted upgrade needs: a random proxy id, and a user given as
        /// a directory and a user id.
        /// </summary>
        private static ClientWebSocket Client()
        {
            var client = new ClientWebSocket();
            client.Options.SetRequestHeader("X-Garvovex-ProxyId", Guid.NewGuid().ToString());
            client.Options.SetRequestHeader("X-Garvovex-User", "UserDirectory=INTERNAL; UserId=sa_repository");
            return client;
        }

        [Fact]
        public async Task Upgrade_needs_proxy_and_user_headers_and_a_session_answers_messages()
        {
            using (var container = Build(new Mock<IRepositoryWebSocketSessionNotifier>().Object))
            {
                var port = FreePort();
                var server = container.Resolve<IOldRepositoryWebSocketServer>();
                server.Start(port, false);
                try
                {
                    var uri = new Uri("ws://127.0.0.1:" + port + "/");
                    using (var refused = new ClientWebSocket())
                    {
                        // The refused upgrade surfaces as an exception whose exact type is not
                        // fixed, hence ThrowsAnyAsync.
                        await Assert.ThrowsAnyAsync<Exception>(() => refused.ConnectAsync(uri, CancellationToken.None));
                    }

                    using (var client = Client())
                    {
                        await client.ConnectAsync(uri, CancellationToken.None);
                        await client.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes("hello")), WebSocketMessageType.Text, true, CancellationToken.None);

                        var buffer = new byte[256];
                        // The ten-second token makes a missing reply fail the test instead of
                        // hanging it.
                        var received = await client.ReceiveAsync(new ArraySegment<byte>(buffer), new CancellationTokenSource(10000).Token);
                        Assert.Equal("reply:hello", Encoding.UTF8.GetString(buffer, 0, received.Count));
                    }
                }
                finally
                {
                    server.Stop();
                }
            }
        }

        [Fact]
        public async Task A_session_the_client_closes_while_it_starts_is_disposed()
        {
            var notifier = new SlowNotifier();
            using (var container = Build(notifier))
            {
                var port = FreePort();
                var server = container.Resolve<IOldRepositoryWebSocketServer>();
                server.Start(port, false);
                try
                {
                    using (var client = Client())
                    {
                        await client.ConnectAsync(new Uri("ws://127.0.0.1:" + port + "/"), CancellationToken.None);
                        // Closing right after the handshake ends the session while the one-second
                        // subscription is still under way.
                        await client.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None);
                    }

                    // Ten seconds is well above the one-second subscription delay, so only a
                    // session that is never disposed fails here.
                    Assert.True(notifier.Disposed.Wait(10000));
                }
                finally
                {
                    server.Stop();
                }
            }
        }
    }
}
