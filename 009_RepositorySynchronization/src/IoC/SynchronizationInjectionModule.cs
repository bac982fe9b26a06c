namespace Repository.Synchronization.IoC
{
    #region Using Directives

    using System;

    using Autofac;

    using Garvovex.Sense.Communication.Communication;

    using Core.Engine;
    using Core.IO;
    using Core.Synchronization;

    using Garvovex.Sense.Common.Ioc;
    using Garvovex.Sense.IO;
    using Garvovex.Sense.Logging;

    using Repository.Synchronization.Logs;

    #endregion

    public class SynchronizationInjectionModule : Module
    {
        /// <summary>
        ///     Override to add registrations to the container.
        /// </summary>
        /// <remarks>
        ///     Note that the ContainerBuilder parameter is unique to this module.
        /// </remarks>
        /// <param name="builder">The builder through which components can be
        ///     registered.</param>
        protected override void Load(ContainerBuilder builder)
        {
            // Registers every type in this assembly as its interfaces. The registrations below
            // come later and so take precedence, which makes these services single instances.
            builder.RegisterAssemblyTypes(GetType().Assembly).AsImplementedInterfaces();
            builder.RegisterType<Synchronizer>().As<ISynchronizer>().SingleInstance();
            builder.RegisterType<LogSynchronizer>().As<ILogSynchronizer>().SingleInstance();
            builder.RegisterType<DirectorySystem>().As<IDirectorySystem>().SingleInstance();
            builder.RegisterType<EngineStateMonitor>().As<IEngineStateMonitor>().SingleInstance();
            // One shared archiver: Synchronizer and LogSynchronizer start and stop the same
            // ten-minute scan, so disabling either stops it for both.
            builder.RegisterType<IntervalLogArchiver>().As<IIntervalLogArchiver>().SingleInstance();
            builder.Register<Func<Uri, int>>(context => uri => 25);


        }
    }
}
