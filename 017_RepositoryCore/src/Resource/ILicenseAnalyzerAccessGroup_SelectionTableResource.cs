/*
 * Declares the selection-based REST routes for LicenseAnalyzerAccessGroup: list reads, a count, a
 * synthetic view, table building, creating a selection, and updating or deleting through one.
 * Every route except CreateTable and CreateSelectionByType takes the selection Guid from the {id}
 * path segment, and every route accepts an optional filter query value. The placeholder names in
 * each URITemplate match the method's parameter names, so keep them in step when renaming.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	// Managing LicenseAnalyzerAccessGroup by selection (selection at type or entry level)
	public interface ILicenseAnalyzerAccessGroup_SelectionTableResource
	{
		/// <summary>
		/// This is the condensed counterpart of GetAllBySelection, and its path has no /full
		/// suffix. The orderby and privileges query keys bind to orderBy and appendPrivileges.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/selection/{id}/license/analyzeraccessgroup?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "6de58686-1bf8-6f26-600d-bd6ef95f3b62")]
		List<LicenseAnalyzerAccessGroup> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Takes the same parameters as the condensed route but is served under the /full suffix.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/selection/{id}/license/analyzeraccessgroup/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "0f845e1c-9ace-9205-afb3-23681aa2691a")]
		List<LicenseAnalyzerAccessGroup> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns an int for the selection, narrowed only by filter; ordering and privileges have
		/// no parameters here.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/selection/{id}/license/analyzeraccessgroup/count?filter={filter}", ID = "57b363f1-ecb1-97d1-ae48-9309520fbf5a")]
		int GetCountBySelection(Guid id, string filter = null);

		/// <summary>
		/// Returns one SyntheticRootEntity rather than a list; UpdateSelectionBySynthetic takes the
		/// same type as its body.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/selection/{id}/license/analyzeraccessgroup/synthetic?filter={filter}&privileges={appendPrivileges}", ID = "4ac8d948-3034-cf4d-5ff6-db931c0c59b3")]
		SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

		/// <summary>
		/// Not scoped to a selection, because the path has no {id}. The POST body binds to
		/// tableDefinition, and skip, take, sortColumn and orderAscending come from the query,
		/// defaulting to 0, 0, null and true.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/license/analyzeraccessgroup/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", ID = "3a3e4ecf-f7fa-b4a7-f19b-508e50871304")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Works like CreateTable, but the path also carries the selection id; the body still binds
		/// to tableDefinition.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/selection/{id}/license/analyzeraccessgroup/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", ID = "e303fba9-b588-233a-c258-0374f4ff33e6")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// POSTs with no body, so only the filter query value shapes the returned Selection.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/selection/license/analyzeraccessgroup?filter={filter}", ID = "9f5f67d8-73d0-282a-c443-dcf2d85f23bf")]
		Selection CreateSelectionByType(string filter = null);

		/// <summary>
		/// This PUT shares its path with GetSyntheticBySelection and differs only in HTTP method.
		/// The body binds to item, and the route returns nothing.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Put, Public = true, URITemplate = "/selection/{id}/license/analyzeraccessgroup/synthetic?filter={filter}", BodyParameter = "item", ID = "99add9de-f244-94ea-4b3b-a156d6a3b6ab")]
		void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

		/// <summary>
		/// This DELETE uses the same path as GetAllAsCondensedBySelection, differs by HTTP method,
		/// and takes the same optional filter.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Delete, Public = true, URITemplate = "/selection/{id}/license/analyzeraccessgroup?filter={filter}", ID = "be91981b-22aa-eb66-2205-225dc02baeb3")]
		void DeleteBySelection(Guid id, string filter = null);
	}
}
