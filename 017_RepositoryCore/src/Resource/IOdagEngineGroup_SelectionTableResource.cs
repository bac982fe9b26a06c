#pragma warning disable 0108

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	public interface IOdagEngineGroup_SelectionTableResource
	{
		/// <summary>
		/// Get all OdagEngineGroups with simplified entity OdagEngineGroup, containing only the first level of values.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that is returned.</param>
		/// <param name="orderBy">Use orderBy to decide on what value the returned result should be sorted on.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/odagenginegroup?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "a73b44a0-741a-e137-a1d2-04560c16db34")]
		List<OdagEngineGroup> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
	
		/// <summary>
		/// Get all OdagEngineGroups and return entity OdagEngineGroup as-is.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that is returned.</param>
		/// <param name="orderBy">Use orderBy to decide on what value the returned result should be sorted on.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/odagenginegroup/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "750f70f7-3b05-6ae0-93c3-156808de7dcd")]
		List<OdagEngineGroup> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
	
		/// <summary>
		/// Get the number of entity OdagEngineGroup and filter on demand.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that you wish to count.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/odagenginegroup/count?filter={filter}", Public = true, ID = "43109734-1267-6679-2e6b-a719d88c54c9")]
		int GetCountBySelection(Guid id, string filter = null);
	
		/// <summary>
		/// Get all OdagEngineGroups from a normal selection as a synthetic and complex entity, values of collections are returned as Tables.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that is returned.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/odagenginegroup/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "9da70e1d-34d2-4500-f8e2-0b7819f267d0")]
		SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

		/// <summary>
		/// Create a new Table object from a TableDefinition that is passed as an argument. Use filter, skip and take arguments to make a server-side filter.
		/// </summary>
		/// <param name="tableDefinition">The tableDefinition object that contains the table definition.</param>
		/// <param name="filter">Select which items to get.</param>
		/// <param name="skip">Set how many items to skip.</param>
		/// <param name="take">Set how many items to take.</param>
		/// <param name="sortColumn">Set wich column to sort on.</param>
		/// <param name="orderAscending">Set if ascending = true or descending = false</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/odagenginegroup/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "fd8dade8-d12c-b30e-4a62-c4b96dd996ce")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Create a new Table object from a TableDefinition that is passed as an argument. Use filter, skip and take arguments to make a server-side filter.
		/// </summary>
		/// <param name="tableDefinition">The tableDefinition object that contains the table definition.</param>
		/// <param name="id">Use selection Id to get a tabel from a selection</param>
		/// <param name="filter">Select which items to get.</param>
		/// <param name="skip">Set how many items to skip.</param>
		/// <param name="take">Set how many items to take.</param>
		/// <param name="sortColumn">Set wich column to sort on.</param>
		/// <param name="orderAscending">Set if ascending = true or descending = false</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/odagenginegroup/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "c8789d3c-c312-95b7-61bd-c92f13560574")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
	
		/// <summary>
		/// Create a new, normal Selection object of type OdagEngineGroup. If not filter is provided, the default filter 'all' will be used. Available filters are 'all' and 'none'.
		/// </summary>
		/// <param name="filter">Provide a selection filter that applies on the object type that is currently selected.</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/odagenginegroup?filter={filter}", Public = true, ID = "7dbebfa6-5d4f-192b-6cff-ac4005aba4cf")]
		Selection CreateSelectionByType(string filter = null);
	
		/// <summary>
		/// Update an OdagEngineGroup from the SelectionApp with new values provided as a synthetic object of type SyntheticRootEntity. All properties must be defined in the request. Perform delta request and use If-Match header or use GET first to avoid overwrites. Also convert all guid properties from newguid format to plain format to match the selection guid. Not thread safe.
		/// </summary>
		/// <param name="item">Update the OdagEngineGroup object with the content of this synthetic object.</param>
		/// <param name="id">The ID of the selection that you wish to use to match what OdagEngineGroup is chosen.</param>
		/// <param name="filter">Set a filter on the entities that should be updated by this request.</param>
		[RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/selection/{id}/odagenginegroup/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "efa0c43e-159e-1da1-b23d-d292c153ceae")]
		void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);
	
		/// <summary>
		/// Delete OdagEngineGroups in a normal, fast flat Selection object but only when they are marked in the SelectionApp. to mark a OdagEngineGroup in a selection udse the GetCountFromSelection or GetFlatCountFromSelection methods, default does count all entities and selections. Not thread safe.
		/// </summary>
		/// <param name="id">The ID of the selection that you wish to use to match what entity should be deleted.</param>
		/// <param name="filter">Set a filter on the entities that should be deleted by this request.</param>
		[RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/selection/{id}/odagenginegroup?filter={filter}", Public = true, ID = "30ed1bb9-1377-b0d2-e860-da9b2eb9bb27")]
		void DeleteBySelection(Guid id, string filter = null);
	}
}
