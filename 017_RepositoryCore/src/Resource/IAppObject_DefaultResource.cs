/*
 * Declares one GET route that returns a default AppObject at the same /app/object path the list
 * route uses, taking only listentries.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;

    public interface IAppObject_DefaultResource
    {
        [RESTMethod(URITemplate = "/app/object?listentries={listEntries}", ID = "b8699973-62b9-f5b4-cc4c-7b9bab1374f4", Method = HTTPMethod.GET, Public = true)]
        AppObject GetDefault(bool listEntries = true);
    }
}
