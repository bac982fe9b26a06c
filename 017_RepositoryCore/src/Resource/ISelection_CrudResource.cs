using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	/// <summary>
	/// Standard CRUD contract for Selection under /selection. PreviewPrivileges defaults
	/// privilegesFilter to 4294967295, which is 0xFFFFFFFF, so all 32 low bits of the bitmap are
	/// set unless the caller narrows it. The routes /selection/count, /selection/full,
	/// /selection/many and /selection/preview* are literal segments next to /selection/{id}, so a
	/// Guid id never clashes with them. AddMany takes a list in the body and returns a list.
	/// PreviewCreatePrivilege returns a single boolean for the create privilege.
	/// </summary>
	public interface ISelection_CrudResource
	{
		/// <summary>
		/// Returns the item with the specified id from the Repository
		/// </summary>
		/// <param name="id">The id of the item to return</param>
		/// <returns>An item of the defined type</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/selection/{id}?privileges={appendPrivileges}",ID = "86698df8-427c-2f40-d853-231141a2c604")]
		Selection Get(Guid id, bool appendPrivileges = false);

		/// <summary>
		/// Returns all the items in the Repo list as Condensed
		/// </summary>
		/// <returns>Returns all the items in the Repo list</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/selection?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",ID = "eba78ce2-c599-49e1-b3eb-ee2805a8a340")]
		List<Selection> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns all the items in the Repo list
		/// </summary>
		/// <returns>Returns all the items in the Repo list</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/selection/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",ID = "909895e5-a246-97c8-d0fe-9d70873069c3")]
		List<Selection> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns the number of items in the Repo list
		/// </summary>
		/// <param name="filter">Filter string to limit the number of items</param>
		/// <returns>Count of the items in the Repo list</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/selection/count?filter={filter}",ID = "42900854-64b4-25f4-5ae8-9a65b519d650")]
		int GetCount(string filter = null);

		/// <summary>
		/// Adds the given item to the Repository
		/// </summary>
		/// <param name="item">Item to add</param>
		/// <param name="appendPrivileges">
		/// When appendPrivileges=true the item will be a CommunicationsObject with item and privileges
		/// When appendPrivileges=false the item will be an CommunicationsObject item
		/// </param>
		/// <returns>The item as a CommunicationsObject with item and privileges</returns>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "item", URITemplate = "/selection?privileges={appendPrivileges}",ID = "dc9bbd2a-a190-5ea4-e9a1-e32132b26ef8")]
		Selection Add(Selection item, bool appendPrivileges = false);

		/// <summary>
		/// Adds the given items to the Repository
		/// </summary>
		/// <param name="items">Items to add</param>
		/// <param name="appendPrivileges">append privileges to the items</param>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "items", URITemplate = "/selection/many?privileges={appendPrivileges}",ID = "698b8985-2d22-9984-49b5-c373bebf846c")]
		List<Selection> AddMany(System.Collections.Generic.List<Selection> items, bool appendPrivileges = false);

		/// <summary>
		/// Returns the result of the useradmin_create_in_selection privilege in the Selection unique in the <paramref name="item" /> parameter
		/// </summary>
		/// <param name="item">Item for which we want the preview privilege result</param>
		/// <returns>The result of the useradmin_create_in_selection privilege</returns>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "item", URITemplate = "/selection/previewcreateprivilege",ID = "63e67a05-647e-44e1-06b8-97eb7897dde4")]
		bool PreviewCreatePrivilege(Selection item);

		/// <summary>
		/// Return all the supported privileges for the Selection unique in the <paramref name="item" />
		/// </summary>
		/// <param name="item">Item for which we want to check privileges</param>
		/// <param name="privilegesFilter">Bitmap to combine privilege filters</param>
		/// <returns>The Privileges the item is managing</returns>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "item", URITemplate = "/selection/previewprivileges?privilegesFilter={privilegesFilter}",ID = "480674f0-5339-ef55-d161-9d5220e5017e")]
		List<string> PreviewPrivileges(Selection item, long privilegesFilter = 4294967295L);

		/// <summary>
		/// Delete the Selection with the given id in the Repository
		/// </summary>
		/// <param name="id">Item Id</param>
		[RESTMethod(Method = HTTPMethod.DELETE, Public = true, URITemplate = "/selection/{id}",ID = "cc0700f2-8246-2f56-af32-6d129acb8073")]
		void Delete(Guid id);
	}
}
