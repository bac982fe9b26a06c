/*
 * Creates engine SDK connections either as a given user or as the service, optionally within a
 * lifetime scope.
 */
using Autofac;
using Repository.Core.Security.UserManagement;

namespace Repository.Core.Engine
{
    public interface IEngineSDKFactory
    {
        IEngineSDK CreateAsUser(IUserContext userContext);
        IEngineSDK CreateAsService(ILifetimeScope lifetimeScope = null);
    }
}
