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
	public interface IOdagEngineGroup_CrudResource
	{
		/// <summary>
		/// Get an entity OdagEngineGroup by providing the unique Id.
		/// </summary>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/odagenginegroup/{id}?privileges={appendPrivileges}", Public = true, ID = "cdc20441-b4d5-7cf4-1e96-2adf25eeeef6")]
		OdagEngineGroup Get(Guid id, bool appendPrivileges = false);
	
		/// <summary>
		/// Get all OdagEngineGroups with simplified entity OdagEngineGroup, containing only the first level of values.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that is returned.</param>
		/// <param name="orderBy">Use orderBy to decide on what value the returned result should be sorted on.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/odagenginegroup?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "0dc6f567-eed2-0037-fa81-73fe82938ced")]
		List<OdagEngineGroup> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
	
		/// <summary>
		/// Get all OdagEngineGroups and return entity OdagEngineGroup as-is.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that is returned.</param>
		/// <param name="orderBy">Use orderBy to decide on what value the returned result should be sorted on.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/odagenginegroup/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "96d7e66d-f16e-b24d-91c5-cf6f5d938b99")]
		List<OdagEngineGroup> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
	
		/// <summary>
		/// Get the number of entity OdagEngineGroup and filter on demand.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that you wish to count.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/odagenginegroup/count?filter={filter}", Public = true, ID = "69e3c4d9-981c-0f5e-fcc4-b6de4a01296f")]
		int GetCount(string filter = null);
	
		/// <summary>
		/// Create a new entity for OdagEngineGroup.
		/// </summary>
		/// <param name="item">The item object to be added.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/odagenginegroup?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "815487ed-08e8-fbc0-d600-5e593c54eb5c")]
		OdagEngineGroup Add(OdagEngineGroup item, bool appendPrivileges = false);
	
		/// <summary>
		/// Create new entities for OdagEngineGroup.
		/// </summary>
		/// <param name="items">The List of items to be added.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/odagenginegroup/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "f14d313d-ec89-2786-9329-d10c524e02e7")]
		List<OdagEngineGroup> AddMany(List<OdagEngineGroup> items, bool appendPrivileges = false);
	
		/// <summary>
		/// Check the privileges for creation of OdagEngineGroup.
		/// </summary>
		/// <param name="item">The item object that should be check against the privilege.</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/odagenginegroup/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "38d52dea-aced-6c95-27b0-2e9bf57d71a3")]
		bool PreviewCreatePrivilege(OdagEngineGroup item);
	
		/// <summary>
		/// Check the privileges for entity OdagEngineGroup.
		/// </summary>
		/// <param name="item">The item object that should be check against the privilege.</param>
		/// <param name="privilegesFilter">The filter to use when returning the privileges names.</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/odagenginegroup/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "933124ae-076d-d913-ec82-0e82ae9a21c7")]
		List<string> PreviewPrivileges(OdagEngineGroup item, long privilegesFilter = 4294967295);
	
		/// <summary>
		/// Update an entity and set new values on OdagEngineGroup by providing an unique Id.
		/// </summary>
		/// <param name="item">The item object to be updated.</param>
		/// <param name="id">The Id of the OdagEngineGroup to be updated.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/odagenginegroup/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "8dbca10c-29a7-7463-7d0e-1079b0c4f08e")]
		OdagEngineGroup Update(OdagEngineGroup item, Guid id, bool appendPrivileges = false);
	
		/// <summary>
		/// Delete an entity OdagEngineGroup by providing an unique Id.
		/// </summary>
		/// <param name="id">The Id of the OdagEngineGroup to be deleted.</param>
		[RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/odagenginegroup/{id}", Public = true, ID = "0de13237-0c5b-524b-3053-c0a3591f34ab")]
		void Delete(Guid id);
	}
}
