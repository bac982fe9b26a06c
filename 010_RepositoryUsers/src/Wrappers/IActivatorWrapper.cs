/*
 * Declares one method that creates an object from a runtime Type.
 */
namespace Repository.Users.Wrappers
{
    using System;

    public interface IActivatorWrapper
    {
        object CreateInstance(Type type);
    }
}
