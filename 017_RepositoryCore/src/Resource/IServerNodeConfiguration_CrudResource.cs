using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	/// <summary>
	/// CRUD contract for ServerNodeConfiguration. It has no Add or Update, because those live in
	/// IServerNodeConfigurationResource. PreviewPrivileges defaults privilegesFilter to 4294967295
	/// (0xFFFFFFFF), which sets every low 32-bit flag. The count and full routes are literal
	/// segments beside /servernodeconfiguration/{id}.
	/// </summary>
	public interface IServerNodeConfiguration_CrudResource
	{
		/// <summary>
		/// Returns the item with the specified id from the Repository
		/// </summary>
		/// <param name="id">The id of the item to return</param>
		/// <returns>An item of the defined type</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/servernodeconfiguration/{id}?privileges={appendPrivileges}",ID = "4875c2ee-10bd-b299-5321-fd764e1f00bb")]
		ServerNodeConfiguration Get(Guid id, bool appendPrivileges = false);

		/// <summary>
		/// Returns all the items in the Repo list as Condensed
		/// </summary>
		/// <returns>Returns all the items in the Repo list</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/servernodeconfiguration?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",ID = "acdc92d0-2b87-bd3d-e333-758bd660547e")]
		List<ServerNodeConfiguration> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns all the items in the Repo list
		/// </summary>
		/// <returns>Returns all the items in the Repo list</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/servernodeconfiguration/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",ID = "c7ef888d-c6d1-afff-f9aa-13cc6d8d1c57")]
		List<ServerNodeConfiguration> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns the number of items in the Repo list
		/// </summary>
		/// <param name="filter">Filter string to limit the number of items</param>
		/// <returns>Count of the items in the Repo list</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/servernodeconfiguration/count?filter={filter}",ID = "28379e3b-0727-0772-3453-006967f7437a")]
		int GetCount(string filter = null);

		/// <summary>
		/// Return all the supported privileges for the ServerNodeConfiguration in the <paramref name="item" />
		/// </summary>
		/// <param name="item">Item for which we want to check privileges</param>
		/// <param name="privilegesFilter">Bitmap to combine privilege filters</param>
		/// <returns>The Privileges the item is managing</returns>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "item", URITemplate = "/servernodeconfiguration/previewprivileges?privilegesFilter={privilegesFilter}",ID = "2ba442b2-df3a-255a-3b3e-9641e66b6c08")]
		List<string> PreviewPrivileges(ServerNodeConfiguration item, long privilegesFilter = 4294967295L);

		/// <summary>
		/// Delete the ServerNodeConfiguration with the given id in the Repository
		/// </summary>
		/// <param name="id">Item Id</param>
		[RESTMethod(Method = HTTPMethod.DELETE, Public = true, URITemplate = "/servernodeconfiguration/{id}",ID = "2f95d5aa-d92e-5998-4649-96737bf2c5b4" )]
		void Delete(Guid id);
	}
}
