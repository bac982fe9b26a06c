/*
 * Declares one GET that returns a default CompositeEventOperational, with listEntries defaulting
 * to true. It shares its path with the CRUD list route and differs only in the listentries query
 * key.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ICompositeEventOperational_DefaultResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/compositeeventoperational?listentries={listEntries}", Public = true, ID = "27aee07e-a6bc-babf-28c0-d652fffb2df5")]
        CompositeEventOperational GetDefault(bool listEntries = true);
    }
}
