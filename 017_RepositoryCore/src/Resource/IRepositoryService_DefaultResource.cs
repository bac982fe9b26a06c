/*
 * Binds GetDefault to a GET on /repositoryservice; its only query value, listentries, defaults to
 * true, and the list route shares its path.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IRepositoryService_DefaultResource
    {
        #region Resources
        
        [RESTMethodAttribute(HTTPMethod.GET, "/repositoryservice?listentries={listEntries}", Public = true, ID = "7f08a7f7-7d65-94a0-011c-81fa58e7571b")]
        RepositoryService GetDefault(bool listEntries = true);
        #endregion
    }
}
