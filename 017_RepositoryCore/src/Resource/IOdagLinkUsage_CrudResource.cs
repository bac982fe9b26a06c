#pragma warning disable 0108

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	/// <summary>
	/// REST contract for single and bulk operations on OdagLinkUsage records, with the same shape
	/// as the other CRUD resources in this set. The fixed ID strings and the URI templates are both
	/// part of the public contract, so changing either breaks clients even when the method
	/// signature is unchanged. The collection GET on "/odaglinkusage" shares its path with
	/// GetDefault in IOdagLinkUsage_DefaultResource and is distinguished only by query parameter
	/// names, so those names must stay distinct. Update is the only route here that allows a
	/// partial body through CanPartialUpdate. PreviewPrivileges defaults privilegesFilter to
	/// 4294967295, which is 2^32 - 1 with every low 32 bit set, and it is typed as a long so that
	/// value stays positive. Parameter names must match the template placeholders and the
	/// BodyParameter names, because routing binds arguments by name. Delete takes only the id and
	/// returns nothing, so a caller gets no record back to confirm what was removed.
	/// </summary>
	public interface IOdagLinkUsage_CrudResource
	{
		/// <summary>
		/// Get an entity OdagLinkUsage by providing the unique Id.
		/// </summary>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/odaglinkusage/{id}?privileges={appendPrivileges}", Public = true, ID = "6fa64ef8-6ee8-f477-8fde-246b3e258e2a")]
		OdagLinkUsage Get(Guid id, bool appendPrivileges = false);
	
		/// <summary>
		/// Get all OdagLinkUsages with simplified entity OdagLinkUsage, containing only the first level of values.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that is returned.</param>
		/// <param name="orderBy">Use orderBy to decide on what value the returned result should be sorted on.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/odaglinkusage?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "d38c71ac-c27d-e022-df55-019dcbea3bdf")]
		List<OdagLinkUsage> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
	
		/// <summary>
		/// Get all OdagLinkUsages and return entity OdagLinkUsage as-is.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that is returned.</param>
		/// <param name="orderBy">Use orderBy to decide on what value the returned result should be sorted on.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/odaglinkusage/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "375c207f-61ff-5378-3520-2d618e9459c5")]
		List<OdagLinkUsage> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
	
		/// <summary>
		/// Get the number of entity OdagLinkUsage and filter on demand.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that you wish to count.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/odaglinkusage/count?filter={filter}", Public = true, ID = "9d2fbbf9-3f23-9774-dfa7-fc704c6e283a")]
		int GetCount(string filter = null);
	
		/// <summary>
		/// Create a new entity for OdagLinkUsage.
		/// </summary>
		/// <param name="item">The item object to be added.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/odaglinkusage?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "3b8dd187-ee4f-8794-5a89-b752976d2e53")]
		OdagLinkUsage Add(OdagLinkUsage item, bool appendPrivileges = false);
	
		/// <summary>
		/// Create new entities for OdagLinkUsage.
		/// </summary>
		/// <param name="items">The List of items to be added.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/odaglinkusage/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "dfec8fdf-a6f6-3d13-e17c-0ec173b4e4ee")]
		List<OdagLinkUsage> AddMany(List<OdagLinkUsage> items, bool appendPrivileges = false);
	
		/// <summary>
		/// Check the privileges for creation of OdagLinkUsage.
		/// </summary>
		/// <param name="item">The item object that should be check against the privilege.</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/odaglinkusage/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "1b847ad6-65af-4dc8-25c9-41995df40310")]
		bool PreviewCreatePrivilege(OdagLinkUsage item);
	
		/// <summary>
		/// Check the privileges for entity OdagLinkUsage.
		/// </summary>
		/// <param name="item">The item object that should be check against the privilege.</param>
		/// <param name="privilegesFilter">The filter to use when returning the privileges names.</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/odaglinkusage/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "ffec592f-9f3b-0f11-fac6-97fb88b36a36")]
		List<string> PreviewPrivileges(OdagLinkUsage item, long privilegesFilter = 4294967295);
	
		/// <summary>
		/// Update an entity and set new values on OdagLinkUsage by providing an unique Id.
		/// </summary>
		/// <param name="item">The item object to be updated.</param>
		/// <param name="id">The Id of the OdagLinkUsage to be updated.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/odaglinkusage/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "5861ab1f-b441-605c-d516-4a0b0ed199f9")]
		OdagLinkUsage Update(OdagLinkUsage item, Guid id, bool appendPrivileges = false);
	
		/// <summary>
		/// Delete an entity OdagLinkUsage by providing an unique Id.
		/// </summary>
		/// <param name="id">The Id of the OdagLinkUsage to be deleted.</param>
		[RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/odaglinkusage/{id}", Public = true, ID = "fbfb3fc4-85e8-cc34-28d9-e7a05c523511")]
		void Delete(Guid id);
	}
}
