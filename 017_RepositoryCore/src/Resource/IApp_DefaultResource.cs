/*
 * Binds GetDefault to GET /app, the path that GetAllAsCondensed in IApp_CrudResource also uses;
 * only the listentries query name differs.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	public interface IApp_DefaultResource
	{
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app?listentries={listEntries}", Public = true, ID = "f868fb6f-330f-60f8-0851-60eadf848788")]
		global::Repository.Domain.Model.App GetDefault(bool listEntries = true);
	}
}
