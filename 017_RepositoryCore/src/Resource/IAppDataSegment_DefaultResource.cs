/*
 * Declares one public GET that returns a default AppDataSegment, with listEntries defaulting to
 * true; its path /app/datasegment is shared with GetAllAsCondensed in
 * IAppDataSegment_CrudResource, and only the query keys differ.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using Garvovex.Sense.Communication;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Repository;

    public interface IAppDataSegment_DefaultResource {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/datasegment?listentries={listEntries}", Public = true, ID = "15ebc0ac-f316-9581-e220-b5463f14419d")]
        global::Repository.Domain.Model.AppDataSegment GetDefault(
            bool listEntries = true);
    }
}
