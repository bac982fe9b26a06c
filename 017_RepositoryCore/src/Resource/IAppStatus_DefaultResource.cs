/*
 * Declares one GET route that returns a default AppStatus at /appstatus, taking only listentries.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;

    public interface IAppStatus_DefaultResource
    {
        [RESTMethod(URITemplate = "/appstatus?listentries={listEntries}", ID = "76682c79-d8da-fcf9-fe0c-8326f92cd181", Method = HTTPMethod.GET, Public = true)]
        AppStatus GetDefault(bool listEntries = true);
    }
}
