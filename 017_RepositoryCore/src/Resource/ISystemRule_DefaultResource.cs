/*
 * Exposes one public GET that returns a default SystemRule; listEntries comes from the query and
 * is true when omitted.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ISystemRule_DefaultResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/systemrule?listentries={listEntries}", Public = true, ID = "2dc7860a-b753-b738-1543-cf5641b26db1")]
        SystemRule GetDefault(bool listEntries = true);
    }
}
