/*
 * Declares the selection-based read, count, synthetic, table and selection-creating REST routes
 * for LicenseAnalyzerAccessUsage. Unlike the access group and access type selection interfaces, it
 * has no UpdateSelectionBySynthetic or DeleteBySelection route. Routes other than CreateTable and
 * CreateSelectionByType take the selection Guid from the {id} path segment.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	// Managing LicenseAnalyzerAccessUsage by selection (selection at type or entry level)
	public interface ILicenseAnalyzerAccessUsage_SelectionTableResource
	{
		/// <summary>
		/// This is the condensed counterpart of GetAllBySelection, without the /full suffix. The
		/// orderby and privileges query keys bind to orderBy and appendPrivileges.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/selection/{id}/license/analyzeraccessusage?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "ecc94ea4-edd5-de9a-5b84-8b983f427a9c")]
		List<LicenseAnalyzerAccessUsage> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Takes the same parameters as the condensed route, under the /full suffix.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/selection/{id}/license/analyzeraccessusage/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "a744e117-2bec-5b56-4c44-935471fc91c2")]
		List<LicenseAnalyzerAccessUsage> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns an int for the selection, narrowed only by filter.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/selection/{id}/license/analyzeraccessusage/count?filter={filter}", ID = "a9aceec7-ebbb-07a5-fe01-4551c91207b5")]
		int GetCountBySelection(Guid id, string filter = null);

		/// <summary>
		/// Returns one SyntheticRootEntity; no route here writes it back.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/selection/{id}/license/analyzeraccessusage/synthetic?filter={filter}&privileges={appendPrivileges}", ID = "6b3672f0-479b-2b3e-6094-5549dd7d71d0")]
		SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

		/// <summary>
		/// The path has no {id}, so this table is not scoped to a selection. Skip, take, sortColumn
		/// and orderAscending default to 0, 0, null and true.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/license/analyzeraccessusage/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", ID = "a1e12107-bda1-3ba0-e5af-a1a249851091")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Works like CreateTable, but it is restricted to the selection id from the path, and the
		/// body still binds to tableDefinition.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/selection/{id}/license/analyzeraccessusage/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", ID = "d4ae55dc-6178-63c2-065e-e7498a4fb963")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// POSTs with no body, so only filter shapes the returned Selection.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/selection/license/analyzeraccessusage?filter={filter}", ID = "edf67d7c-00aa-edae-156c-849a25ef68d6")]
		Selection CreateSelectionByType(string filter = null);
	}
}
