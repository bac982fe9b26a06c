/*
 * Autofac module that adds the rules-engine and common modules and maps IQRSMain to QRSMain, so a
 * container built with it resolves IQRSMain as QRSMain.
 */
using Autofac;
using Garvovex.RulesEngine;
using Garvovex.Sense.Common.Ioc;

// ReSharper disable once CheckNamespace

namespace Repository
{
    public class RepositoryStartupInjectionModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterModule<RulesEngineIoCModule>();
            builder
                .RegisterModule<QVCommonInjectionModule>();
            builder.RegisterType<QRSMain>().As<IQRSMain>();
        }
    }
}
