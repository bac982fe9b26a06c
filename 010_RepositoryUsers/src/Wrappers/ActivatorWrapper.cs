/*
 * Creates objects by type through Activator.CreateInstance, which needs a public parameterless
 * constructor and throws otherwise.
 */
using Garvovex.Sense.Common.Ioc.Attributes;

namespace Repository.Users.Wrappers
{
    using System;

    using Repository.Core.Users;

    [IoCSingleton]
    public class ActivatorWrapper : IActivatorWrapper
    {
        public object CreateInstance(Type type)
        {
            return Activator.CreateInstance(type);
        }
    }
}
