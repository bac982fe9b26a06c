/*
 * One public GET that returns a default AnalyticConnection; listEntries defaults to true and is
 * sent as the listentries query key.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Resource;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	public interface IAnalyticConnection_DefaultResource
	{
		[RESTMethod(URITemplate = "/analyticconnection?listentries={listEntries}", Method = HTTPMethod.GET, Public = true, ID = "2b781738-afd0-37a9-4248-84ec8d6be58c")]
		AnalyticConnection GetDefault(bool listEntries = true);
	}
}
