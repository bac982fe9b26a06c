/*
 * Declares one public GET that returns a default AppContent, with listEntries defaulting to true;
 * its path /app/content is shared with GetAllAsCondensed in IAppContent_CrudResource, and only the
 * query keys differ.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using Garvovex.Sense.Communication;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Repository;

    public interface IAppContent_DefaultResource {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/content?listentries={listEntries}", Public = true, ID = "4d486f37-c652-85bb-c291-a7384cccdfad")]
        global::Repository.Domain.Model.AppContent GetDefault(
            bool listEntries = true);
    }
}
