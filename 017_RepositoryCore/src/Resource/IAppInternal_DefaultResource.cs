/*
 * Declares one public GET that returns a default AppInternal, with listEntries defaulting to true;
 * its path /app/internal is shared with GetAllAsCondensed in IAppInternal_CrudResource, and only
 * the query keys differ.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using Garvovex.Sense.Communication;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Repository;

    public interface IAppInternal_DefaultResource {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/internal?listentries={listEntries}", Public = true, ID = "fe74df93-a748-e84f-61ae-d78c3b668276")]
        global::Repository.Domain.Model.AppInternal GetDefault(
            bool listEntries = true);
    }
}
