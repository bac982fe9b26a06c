/*
 * Gets an instance of a repository object type T, either normally or through GetWithoutSecurity,
 * and returns the server node configuration.
 */
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Core.Resource.Common
{
    public interface ILocalServiceLookup
    {
        T Get<T>() where T : class, IRepositoryObject, IValidatable<T>;

        T GetWithoutSecurity<T>() where T : class, IRepositoryObject, IValidatable<T>;

        ServerNodeConfiguration GetServerNodeConfiguration();
    }
}
