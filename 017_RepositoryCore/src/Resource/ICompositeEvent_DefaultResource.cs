/*
 * Declares one GET endpoint returning a default CompositeEvent, with listEntries read from the
 * query and true when omitted.
 */
using Repository.Domain.Model;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
    public interface ICompositeEvent_DefaultResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/compositeevent?listentries={listEntries}", Public = true, ID = "bde3e337-8ebd-f120-cb28-043edecd2512")]
        CompositeEvent GetDefault(bool listEntries = true);
    }
}
