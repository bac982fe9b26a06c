/*
 * Autofac module that wires the repository's communication layer. It scans its own assembly and
 * registers every type under the interfaces it implements. The static-content types are then
 * registered by hand so they can be keyed by StaticContentDataTypeEnum, shared as singletons, or
 * wrapped in a decorator. A resolved IStaticContentRequestHandler is the initializing decorator
 * around the plain handler, and that handler looks up a keyed reference server for each content
 * type.
 */
using System;
using System.IO;
using Autofac;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Communication;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Communication.StaticContent;
using Repository.Core.Communication;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using StaticContentEngine = Repository.Communication.StaticContent.StaticContentEngine;

namespace Repository.Communication.IoC
{
    public class InjectionModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // These types are kept out of the scan so none is also exposed as a plain interface
            // implementation. Each gets its own lifetime, key, name or wrapping below, which a
            // blanket registration would let callers bypass.
            builder.RegisterAssemblyTypes(GetType().Assembly)
                   .Except<Core.StaticContent.Common.WebRootPathProvider>()
                   .Except<DirectoryReferenceServer>()
                   .Except<FileReferenceServer>()
                   .Except<ClientRouteResourceStreamFactory>()
                   .Except<FileResourceStreamFactory>()
                   .Except<InitializingStaticContentRequestHandler>()
                   .Except<StaticContentRequestHandler>()
                   .AsImplementedInterfaces();
            // One path provider and one client-route cache serve the whole container, so the
            // cache's contents are shared by all requests. If the scan also picked up a type
            // registered here, Autofac takes this later registration as the default.
            builder.RegisterType<Core.StaticContent.Common.WebRootPathProvider>()
                .As<IWebRootPathProvider>().SingleInstance();

            builder.RegisterType<ClientRouteCache>()
                .As<IClientRouteCache>().SingleInstance();

            // Both stream factories are reachable only by key; each FileReferenceServer
            // registration below picks one of them.
            builder.RegisterType<FileResourceStreamFactory>()
                .Keyed<IResourceStreamFactory>(StaticContentDataTypeEnum.File);
            builder.RegisterType<ClientRouteResourceStreamFactory>()
                .Keyed<IResourceStreamFactory>(StaticContentDataTypeEnum.ClientRoute);

            builder.RegisterType<Repository.Communication.StaticContent.StaticContentEngine>().As<Core.Communication.IStaticContentEngine>();
            builder.RegisterType<StaticContentFileEnumerator>().As<IStaticContentFileEnumerator>();

            // The directory server gets the File-keyed reference server as its inner server, so
            // directory references are served through the same file-serving path.
            builder.Register(ctx => new DirectoryReferenceServer(
                    ctx.ResolveKeyed<IReferenceServer>(StaticContentDataTypeEnum.File),
                    ctx.Resolve<IQSLogManager>(),
                    ctx.Resolve<IFileSystem>(),
                    ctx.Resolve<IFileDataLocationTranslator>(),
                    ctx.Resolve<ICallContext>()))
                .Keyed<IReferenceServer>(StaticContentDataTypeEnum.Directory);

            // This registration and the next differ only in the stream factory key: File reads
            // plain files, ClientRoute uses the client-route factory. Each resolve builds a new
            // instance.
            builder.Register(ctx => new FileReferenceServer(
                    ctx.Resolve<ITypeResolver>(),
                    ctx.Resolve<ICacheControlHandler>(),
                    ctx.Resolve<IResourceTypeHandler>(),
                    ctx.ResolveKeyed<IResourceStreamFactory>(StaticContentDataTypeEnum.File),
                    ctx.Resolve<IQSLogManager>(),
                    ctx.Resolve<IFileSystem>(),
                    ctx.Resolve<IFileDataLocationTranslator>(),
                    ctx.Resolve<ICallContext>()))
                .Keyed<IReferenceServer>(StaticContentDataTypeEnum.File);

            builder.Register(ctx => new FileReferenceServer(
                    ctx.Resolve<ITypeResolver>(),
                    ctx.Resolve<ICacheControlHandler>(),
                    ctx.Resolve<IResourceTypeHandler>(),
                    ctx.ResolveKeyed<IResourceStreamFactory>(StaticContentDataTypeEnum.ClientRoute),
                    ctx.Resolve<IQSLogManager>(),
                    ctx.Resolve<IFileSystem>(),
                    ctx.Resolve<IFileDataLocationTranslator>(),
                    ctx.Resolve<ICallContext>()))
                .Keyed<IReferenceServer>(StaticContentDataTypeEnum.ClientRoute);

            // The real handler is registered only by name, and the decorator targets that name.
            // Resolving IStaticContentRequestHandler without a name therefore yields
            // InitializingStaticContentRequestHandler wrapping it.
            builder.RegisterType<StaticContentRequestHandler>()
                .Named<IStaticContentRequestHandler>("InnerRequestHandler");
            // Lazy<ICallContext> delays resolving the call context until the decorator reads its
            // Value, instead of when the decorator is built.
            builder.RegisterDecorator<IStaticContentRequestHandler>((c, inner) =>
                        new InitializingStaticContentRequestHandler(c.Resolve<ICallContextInitializer>(), inner, c.Resolve<Lazy<ICallContext>>()), "InnerRequestHandler");

            builder.RegisterType<Clients.SchedulerClient>()
                .As<ISchedulerClient>().SingleInstance();
        }

    }
}
