/*
 * Declares one GET that returns a default CompositeEventRuleOperational, with listEntries
 * defaulting to true. It uses the same path as the CRUD list route and differs only in the
 * listentries query key.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ICompositeEventRuleOperational_DefaultResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/compositeeventruleoperational?listentries={listEntries}", Public = true, ID = "65ed6f1a-7551-ea81-97c1-61b36456e4d0")]
        CompositeEventRuleOperational GetDefault(bool listEntries = true);
    }
}
