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
	/// <summary>
	/// Selection and table contract for OdagLink. Every "/selection/{id}/..." route is scoped to
	/// the selection with the given Guid, and the optional filter narrows that set further.
	/// CreateTable is declared here, but its route has no selection segment, so it covers all
	/// OdagLink records, while CreateTableBySelection limits the table to one selection. Both table
	/// routes default skip and take to 0 and orderAscending to true. CreateSelectionByType posts
	/// without a body, and a null filter means 'all' according to its summary.
	/// UpdateSelectionBySynthetic expects the full set of properties in its body, because this
	/// route does not set CanPartialUpdate. That method and DeleteBySelection are described as not
	/// thread safe, so calls on the same selection must not overlap. The ID strings and route
	/// templates are part of the public contract, and parameter names must keep matching their
	/// placeholders.
	/// </summary>
	public interface IOdagLink_SelectionTableResource
	{
		/// <summary>
		/// Get all OdagLinks with simplified entity OdagLink, containing only the first level of values.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that is returned.</param>
		/// <param name="orderBy">Use orderBy to decide on what value the returned result should be sorted on.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/odaglink?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "39704540-f8ba-db3a-c8f2-8449903456db")]
		List<OdagLink> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
	
		/// <summary>
		/// Get all OdagLinks and return entity OdagLink as-is.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that is returned.</param>
		/// <param name="orderBy">Use orderBy to decide on what value the returned result should be sorted on.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/odaglink/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "672bac50-8645-8b76-7da5-831a5c356e29")]
		List<OdagLink> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
	
		/// <summary>
		/// Get the number of entity OdagLink and filter on demand.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that you wish to count.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/odaglink/count?filter={filter}", Public = true, ID = "2349dc57-4050-1837-d05a-95600d0da4d7")]
		int GetCountBySelection(Guid id, string filter = null);
	
		/// <summary>
		/// Get all OdagLinks from a normal selection as a synthetic and complex entity, values of collections are returned as Tables.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that is returned.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/odaglink/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "7649f37e-e115-75df-c2e4-616632ca6a0a")]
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
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/odaglink/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "6f0cd0bb-65a4-2b52-86e1-5d92a31488bc")]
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
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/odaglink/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "2ec60c9e-d4a6-50fc-eddf-f20cf0578157")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
	
		/// <summary>
		/// Create a new, normal Selection object of type OdagLink. If not filter is provided, the default filter 'all' will be used. Available filters are 'all' and 'none'.
		/// </summary>
		/// <param name="filter">Provide a selection filter that applies on the object type that is currently selected.</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/odaglink?filter={filter}", Public = true, ID = "81dee3fc-1c5a-d626-000d-1ded91a7127c")]
		Selection CreateSelectionByType(string filter = null);
	
		/// <summary>
		/// Update an OdagLink from the SelectionApp with new values provided as a synthetic object of type SyntheticRootEntity. All properties must be defined in the request. Perform delta request and use If-Match header or use GET first to avoid overwrites. Also convert all guid properties from newguid format to plain format to match the selection guid. Not thread safe.
		/// </summary>
		/// <param name="item">Update the OdagLink object with the content of this synthetic object.</param>
		/// <param name="id">The ID of the selection that you wish to use to match what OdagLink is chosen.</param>
		/// <param name="filter">Set a filter on the entities that should be updated by this request.</param>
		[RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/selection/{id}/odaglink/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "ddff5130-8945-9437-f67c-597e4176d6d1")]
		void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);
	
		/// <summary>
		/// Delete OdagLinks in a normal, fast flat Selection object but only when they are marked in the SelectionApp. to mark a OdagLink in a selection udse the GetCountFromSelection or GetFlatCountFromSelection methods, default does count all entities and selections. Not thread safe.
		/// </summary>
		/// <param name="id">The ID of the selection that you wish to use to match what entity should be deleted.</param>
		/// <param name="filter">Set a filter on the entities that should be deleted by this request.</param>
		[RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/selection/{id}/odaglink?filter={filter}", Public = true, ID = "22ce4869-03e0-867d-730f-f63809d4573b")]
		void DeleteBySelection(Guid id, string filter = null);
	}
}
