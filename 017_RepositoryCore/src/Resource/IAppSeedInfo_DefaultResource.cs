/*
 * Declares one GET route that returns a default AppSeedInfo at /appseedinfo, taking only
 * listentries.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;

    public interface IAppSeedInfo_DefaultResource
    {
        [RESTMethod(URITemplate = "/appseedinfo?listentries={listEntries}", ID = "1e8d0d42-d9b6-1496-cb32-e8e332d0f7fd", Method = HTTPMethod.GET, Public = true)]
        AppSeedInfo GetDefault(bool listEntries = true);
    }
}
