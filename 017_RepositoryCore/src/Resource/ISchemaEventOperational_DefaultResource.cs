using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ISchemaEventOperational_DefaultResource
    {
        /// <summary>
        /// Only the listentries query distinguishes this from the list route on the same path.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/schemaeventoperational?listentries={listEntries}", Public = true, ID = "debf848a-cd81-2962-f54f-e999474beb1e")]
        SchemaEventOperational GetDefault(bool listEntries = true);
    }
}
