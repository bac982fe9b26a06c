using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.Resource
{
	/// <summary>
	/// Read-only CRUD contract for ServerNodeHeartbeat: get, list, count and privilege preview,
	/// with no add, update or delete. PreviewPrivileges defaults privilegesFilter to 4294967295,
	/// which is 0xFFFFFFFF, all 32 low bits set.
	/// </summary>
	public interface IServerNodeHeartbeat_CrudResource
	{
		/// <summary>
		/// Returns the item with the specified id from the Repository
		/// </summary>
		/// <param name="id">The id of the item to return</param>
		/// <returns>An item of the defined type</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/servernodeheartbeat/{id}?privileges={appendPrivileges}",ID = "d59d4ed3-5ba7-a13f-c482-c55b7be7714a")]
		ServerNodeHeartbeat Get(Guid id, bool appendPrivileges = false);

		/// <summary>
		/// Returns all the items in the Repo list as Condensed
		/// </summary>
		/// <returns>Returns all the items in the Repo list</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/servernodeheartbeat?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",ID = "9cc77779-3458-8e7a-1cc2-734479e3294e")]
		List<ServerNodeHeartbeat> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns all the items in the Repo list
		/// </summary>
		/// <returns>Returns all the items in the Repo list</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/servernodeheartbeat/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",ID = "eb6d548b-3a69-f42b-a423-fb24509e5127")]
		List<ServerNodeHeartbeat> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns the number of items in the Repo list
		/// </summary>
		/// <param name="filter">Filter string to limit the number of items</param>
		/// <returns>Count of the items in the Repo list</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/servernodeheartbeat/count?filter={filter}",ID = "7d12a169-7edf-0aed-f94e-e4721c1216f1")]
		int GetCount(string filter = null);

		/// <summary>
		/// Return all the supported privileges for the ServerNodeHeartbeat in the <paramref name="item" />
		/// </summary>
		/// <param name="item">Item for which we want to check privileges</param>
		/// <param name="privilegesFilter">Bitmap to combine privilege filters</param>
		/// <returns>The Privileges the item is managing</returns>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "item", URITemplate = "/servernodeheartbeat/previewprivileges?privilegesFilter={privilegesFilter}",ID = "743c1573-8118-702b-5bea-180d048e4433")]
		List<string> PreviewPrivileges(ServerNodeHeartbeat item, long privilegesFilter = 4294967295L);
	}
}
