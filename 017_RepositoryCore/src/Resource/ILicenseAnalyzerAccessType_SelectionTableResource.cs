/*
 * Declares the selection-based REST routes for LicenseAnalyzerAccessType: list reads, a count, a
 * synthetic view, table building, creating a selection, and updating or deleting through one.
 * Every route except CreateTable and CreateSelectionByType takes the selection Guid from the {id}
 * path segment, and every route accepts an optional filter query value. Keep the URITemplate
 * placeholders and the parameter names in step.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	// Managing LicenseAnalyzerAccessType by selection (selection at type or entry level)
	public interface ILicenseAnalyzerAccessType_SelectionTableResource
	{
		/// <summary>
		/// This is the condensed counterpart of GetAllBySelection, and its path has no /full
		/// suffix. The orderby and privileges query keys bind to orderBy and appendPrivileges.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/selection/{id}/license/analyzeraccesstype?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "b29dc272-d4e0-728f-68ec-4cf69e6d4a4d")]
		List<LicenseAnalyzerAccessType> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Takes the same parameters as the condensed route but is served under the /full suffix.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/selection/{id}/license/analyzeraccesstype/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "8fb9dc53-bbb5-c5ae-14f1-38cec5c4cef2")]
		List<LicenseAnalyzerAccessType> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns an int for the selection, narrowed only by filter.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/selection/{id}/license/analyzeraccesstype/count?filter={filter}", ID = "18821311-ae4f-0161-d562-92a6ee359485")]
		int GetCountBySelection(Guid id, string filter = null);

		/// <summary>
		/// Returns one SyntheticRootEntity rather than a list; UpdateSelectionBySynthetic takes the
		/// same type as its body.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/selection/{id}/license/analyzeraccesstype/synthetic?filter={filter}&privileges={appendPrivileges}", ID = "3c56bbff-7412-47d4-1484-a3482d015bd6")]
		SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

		/// <summary>
		/// Not scoped to a selection, because the path has no {id}. The POST body binds to
		/// tableDefinition, and skip, take, sortColumn and orderAscending come from the query,
		/// defaulting to 0, 0, null and true.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/license/analyzeraccesstype/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", ID = "5021642c-c06e-44f5-b9a0-5f2197642d80")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Works like CreateTable, but the path also carries the selection id; the body still binds
		/// to tableDefinition.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/selection/{id}/license/analyzeraccesstype/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", ID = "8dcf589c-a30a-1393-15ca-7f280bd6d3a9")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// POSTs with no body, so only the filter query value shapes the returned Selection.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/selection/license/analyzeraccesstype?filter={filter}", ID = "bf86e4c5-dd7f-d22b-9af6-e765010b46fa")]
		Selection CreateSelectionByType(string filter = null);

		/// <summary>
		/// This PUT shares its path with GetSyntheticBySelection and differs only in HTTP method.
		/// The body binds to item, and the route returns nothing.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Put, Public = true, URITemplate = "/selection/{id}/license/analyzeraccesstype/synthetic?filter={filter}", BodyParameter = "item", ID = "8580eec0-b4f3-8121-bcb5-af44f87d71a1")]
		void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

		/// <summary>
		/// This DELETE uses the same path as GetAllAsCondensedBySelection, differs by HTTP method,
		/// and takes the same optional filter.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Delete, Public = true, URITemplate = "/selection/{id}/license/analyzeraccesstype?filter={filter}", ID = "19106eee-ddf3-e77a-2894-c57dc6eafdf3")]
		void DeleteBySelection(Guid id, string filter = null);
	}
}
