/*
 * Declares one GET endpoint returning a default ContentLibrary; listEntries comes from the query
 * and is true by default.
 */
using Repository.Domain.Model;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
    public interface IContentLibrary_DefaultResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/contentlibrary?listentries={listEntries}", Public = true, ID = "d241ec57-6d2e-6be5-da02-c8fb3e02d048")]
        ContentLibrary GetDefault(bool listEntries = true);
    }
}
