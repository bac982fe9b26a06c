/*
 * Binds GetDefault to GET /binarydownload, the path GetAllAsCondensed also uses; only the
 * listentries query name tells them apart.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	public interface IBinaryDownload_DefaultResource
	{
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/binarydownload?listentries={listEntries}", Public = true, ID = "0d4081aa-6890-72d2-33dd-9afd1b896533")]
		global::Repository.Domain.Model.BinaryDownload GetDefault(bool listEntries = true);
	}
}
