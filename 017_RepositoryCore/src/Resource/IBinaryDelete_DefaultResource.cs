/*
 * Binds GetDefault to GET /binarydelete, the same path that GetAllAsCondensed uses; listEntries
 * defaults to true.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	public interface IBinaryDelete_DefaultResource
	{
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/binarydelete?listentries={listEntries}", Public = true, ID = "0ab1b145-45e5-ea1d-d7fb-1f0531a3a805")]
		global::Repository.Domain.Model.BinaryDelete GetDefault(bool listEntries = true);
	}
}
