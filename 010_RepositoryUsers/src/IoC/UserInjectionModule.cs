/*
 * Registers this assembly's components with Autofac: Load rejects a null builder, then passes the
 * executing assembly and the builder to AssemblyRegistrationHelper.RegisterWith.
 */
namespace Repository.Users.IoC
{
    using System;
    using Autofac;
    using System.Reflection;
    using Garvovex.Sense.Common.Ioc;
    public class UserInjectionModule : Autofac.Module
    {
        protected override void Load(Autofac.ContainerBuilder builder)
        {
            if (builder == null) throw new System.ArgumentNullException("builder");
            Garvovex.Sense.Common.Ioc.AssemblyRegistrationHelper.RegisterWith(System.Reflection.Assembly.GetExecutingAssembly(), builder);
        }
    }
}
