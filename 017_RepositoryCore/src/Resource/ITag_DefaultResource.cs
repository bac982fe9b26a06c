/*
 * Exposes one public GET that returns a default Tag; listEntries comes from the query and defaults
 * to true.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ITag_DefaultResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/tag?listentries={listEntries}", Public = true, ID = "47c84d7c-148f-99d2-2659-fb297ec8b073")]
        Tag GetDefault(bool listEntries = true);
    }
}
