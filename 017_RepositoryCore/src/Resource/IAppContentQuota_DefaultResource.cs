/*
 * Single public GET returning the default AppContentQuota; listEntries defaults to true and maps
 * to the listentries query key.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Resource;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	public interface IAppContentQuota_DefaultResource
	{
		[RESTMethod(URITemplate = "/appcontentquota?listentries={listEntries}", Method = HTTPMethod.GET, Public = true, ID = "2df8f550-1c5b-c59f-374a-8ef863857534")]
		AppContentQuota GetDefault(bool listEntries = true);
	}
}
