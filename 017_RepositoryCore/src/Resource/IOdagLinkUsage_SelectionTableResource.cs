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
	/// Selection and table contract for OdagLinkUsage. Each "/selection/{id}/..." route acts only
	/// on the records in the selection identified by id, narrowed further by the optional filter.
	/// CreateTable is declared in this interface, but its route "/odaglinkusage/table" carries no
	/// selection, so it reads every OdagLinkUsage record; use CreateTableBySelection to work within
	/// a selection. Both table routes default skip and take to 0 and orderAscending to true.
	/// CreateSelectionByType posts without a body, and when its filter is null the summary says
	/// 'all' is used. UpdateSelectionBySynthetic needs every property present in the synthetic
	/// body, since this route does not allow partial updates. The summaries mark that method and
	/// DeleteBySelection as not thread safe, so concurrent calls on the same selection must be
	/// avoided. The ID strings and route templates are part of the public contract, and parameter
	/// names must keep matching their placeholders.
	/// </summary>
	public interface IOdagLinkUsage_SelectionTableResource
	{
		/// <summary>
		/// Get all OdagLinkUsages with simplified entity OdagLinkUsage, containing only the first level of values.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that is returned.</param>
		/// <param name="orderBy">Use orderBy to decide on what value the returned result should be sorted on.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/odaglinkusage?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "d7e722d9-271d-cdb0-b42a-2b5cc6184cf4")]
		List<OdagLinkUsage> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
	
		/// <summary>
		/// Get all OdagLinkUsages and return entity OdagLinkUsage as-is.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that is returned.</param>
		/// <param name="orderBy">Use orderBy to decide on what value the returned result should be sorted on.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/odaglinkusage/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "3b274096-539d-1272-48b7-da439b403028")]
		List<OdagLinkUsage> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
	
		/// <summary>
		/// Get the number of entity OdagLinkUsage and filter on demand.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that you wish to count.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/odaglinkusage/count?filter={filter}", Public = true, ID = "a00b4b27-fed0-8cd7-2c9c-b200899e3c2f")]
		int GetCountBySelection(Guid id, string filter = null);
	
		/// <summary>
		/// Get all OdagLinkUsages from a normal selection as a synthetic and complex entity, values of collections are returned as Tables.
		/// </summary>
		/// <param name="filter">Use a filter to narrow down the amount of entities that is returned.</param>
		/// <param name="appendPrivileges">Provide additional privilege details. If no parameters are set, this is the default method.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/odaglinkusage/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "72cdf763-a4fe-8dfe-460d-9fe5cb31e38d")]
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
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/odaglinkusage/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "446ac482-12b5-ea88-97e4-1a562791ebc7")]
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
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/odaglinkusage/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "4f833766-6056-2918-557a-f8721e268299")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
	
		/// <summary>
		/// Create a new, normal Selection object of type OdagLinkUsage. If not filter is provided, the default filter 'all' will be used. Available filters are 'all' and 'none'.
		/// </summary>
		/// <param name="filter">Provide a selection filter that applies on the object type that is currently selected.</param>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/odaglinkusage?filter={filter}", Public = true, ID = "40a05837-8f1b-5227-dd36-be6a4e21685d")]
		Selection CreateSelectionByType(string filter = null);
	
		/// <summary>
		/// Update an OdagLinkUsage from the SelectionApp with new values provided as a synthetic object of type SyntheticRootEntity. All properties must be defined in the request. Perform delta request and use If-Match header or use GET first to avoid overwrites. Also convert all guid properties from newguid format to plain format to match the selection guid. Not thread safe.
		/// </summary>
		/// <param name="item">Update the OdagLinkUsage object with the content of this synthetic object.</param>
		/// <param name="id">The ID of the selection that you wish to use to match what OdagLinkUsage is chosen.</param>
		/// <param name="filter">Set a filter on the entities that should be updated by this request.</param>
		[RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/selection/{id}/odaglinkusage/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "afb2c18f-2017-9542-abd2-a2825e2b35d7")]
		void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);
	
		/// <summary>
		/// Delete OdagLinkUsages in a normal, fast flat Selection object but only when they are marked in the SelectionApp. to mark a OdagLinkUsage in a selection udse the GetCountFromSelection or GetFlatCountFromSelection methods, default does count all entities and selections. Not thread safe.
		/// </summary>
		/// <param name="id">The ID of the selection that you wish to use to match what entity should be deleted.</param>
		/// <param name="filter">Set a filter on the entities that should be deleted by this request.</param>
		[RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/selection/{id}/odaglinkusage?filter={filter}", Public = true, ID = "bc7837e2-e044-1f97-ae0a-0b48d3722677")]
		void DeleteBySelection(Guid id, string filter = null);
	}
}
