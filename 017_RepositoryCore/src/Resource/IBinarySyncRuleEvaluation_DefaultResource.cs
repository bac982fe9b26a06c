/*
 * Binds GetDefault to GET /binarysyncruleevaluation, the path GetAllAsCondensed also uses, with
 * listEntries true unless the query gives false.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	public interface IBinarySyncRuleEvaluation_DefaultResource
	{
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/binarysyncruleevaluation?listentries={listEntries}", Public = true, ID = "326a860b-ee53-bc18-0dd9-87548c6ed86e")]
		global::Repository.Domain.Model.BinarySyncRuleEvaluation GetDefault(bool listEntries = true);
	}
}
