/*
 * Declares a Public GET on /schemaevent with a listentries query flag that defaults to true; the
 * condensed list route uses the same path.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ISchemaEvent_DefaultResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/schemaevent?listentries={listEntries}", Public = true, ID = "da34a750-b9a0-fdc8-96f3-966b36aac649")]
        SchemaEvent GetDefault(bool listEntries = true);
    }
}
