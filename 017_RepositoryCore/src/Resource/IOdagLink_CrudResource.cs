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
	/// REST contract for single and bulk operations on OdagLink records. Both the route templates
	/// and the fixed ID strings are part of the published contract, so changing either breaks
	/// existing clients. GetAllAsCondensed on "/odaglink" shares its path with GetDefault in
	/// IOdagLink_DefaultResource and is told apart only by query parameter names, so those names
	/// must stay distinct. GetAll on "/full" returns the full entity, while the condensed read
	/// returns only first-level values. Only Update sets CanPartialUpdate, so a partial body is
	/// accepted there and nowhere else in this interface. PreviewPrivileges defaults
	/// privilegesFilter to 4294967295, which is 2^32 - 1 with all low 32 bits set, and a long is
	/// used so it fits without going negative. Parameter names must match the template placeholders
	/// and BodyParameter names, because routing binds arguments by name.
	/// </summary>
	public interface IOdagLink_CrudResource
	{
		/// <summary>
		/// Get an entity OdagLink by providing the unique Id.
		/// </summary>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/odaglink/{id}?privileges={appendPrivileges}", Public = true, ID = "ed4717d9-22b4-9b04-ff44-195dfcae410a")]
		OdagLink Get(Guid id, bool appendPrivileges = false);
	
		/// <summary>
		/// Get all OdagLinks with simplified entity OdagLink, containing only the first level of values.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that is returned.</param>
		/// <param name="orderBy">Use orderBy to decide on what value the returned result should be sorted on.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/odaglink?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "a9f331df-25cc-2e98-1bc3-9a91970ba2f7")]
		List<OdagLink> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
	
		/// <summary>
		/// Get all OdagLinks and return entity OdagLink as-is.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that is returned.</param>
		/// <param name="orderBy">Use orderBy to decide on what value the returned result should be sorted on.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/odaglink/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "6b6f680c-5fad-24ad-ff6e-454e3d7d7484")]
		List<OdagLink> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
	
		/// <summary>
		/// Get the number of entity OdagLink and filter on demand.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that you wish to count.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/odaglink/count?filter={filter}", Public = true, ID = "e40f7bbb-e071-625c-9444-11ee68d3b0f2")]
		int GetCount(string filter = null);
	
		/// <summary>
		/// Create a new entity for OdagLink.
		/// </summary>
		/// <param name="item">The item object to be added.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/odaglink?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "5429c0f5-69e7-854c-91ed-775f6d222d82")]
		OdagLink Add(OdagLink item, bool appendPrivileges = false);
	
		/// <summary>
		/// Create new entities for OdagLink.
		/// </summary>
		/// <param name="items">The List of items to be added.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/odaglink/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "d0904332-ac95-3057-cc41-7e9fc3f12d9d")]
		List<OdagLink> AddMany(List<OdagLink> items, bool appendPrivileges = false);
	
		/// <summary>
		/// Check the privileges for creation of OdagLink.
		/// </summary>
		/// <param name="item">The item object that should be check against the privilege.</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/odaglink/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "9d7bfd23-152a-d233-370b-301634fc5c0c")]
		bool PreviewCreatePrivilege(OdagLink item);
	
		/// <summary>
		/// Check the privileges for entity OdagLink.
		/// </summary>
		/// <param name="item">The item object that should be check against the privilege.</param>
		/// <param name="privilegesFilter">The filter to use when returning the privileges names.</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/odaglink/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "e2d6cb1a-2efb-dcff-cf31-8e2391aef048")]
		List<string> PreviewPrivileges(OdagLink item, long privilegesFilter = 4294967295);
	
		/// <summary>
		/// Update an entity and set new values on OdagLink by providing an unique Id.
		/// </summary>
		/// <param name="item">The item object to be updated.</param>
		/// <param name="id">The Id of the OdagLink to be updated.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/odaglink/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "37340659-1939-ac25-15d9-bd39534a3bca")]
		OdagLink Update(OdagLink item, Guid id, bool appendPrivileges = false);
	
		/// <summary>
		/// Delete an entity OdagLink by providing an unique Id.
		/// </summary>
		/// <param name="id">The Id of the OdagLink to be deleted.</param>
		[RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/odaglink/{id}", Public = true, ID = "2d833c7d-7e89-92ef-57d8-b7bf0042527c")]
		void Delete(Guid id);
	}
}
