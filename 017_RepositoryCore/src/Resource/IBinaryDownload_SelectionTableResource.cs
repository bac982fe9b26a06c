/*
 * Declares the selection-scoped REST contract for BinaryDownload records. Routes under
 * /selection/{id} read, count, tabulate or build a synthetic root for one selection, while
 * CreateTable and CreateSelectionByType act on the type alone. In the two table routes,
 * tableDefinition comes from the request body.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	public interface IBinaryDownload_SelectionTableResource
	{
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/binarydownload?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "8c517010-0bef-40ff-46d1-14af3a5ca35d")]
		List<global::Repository.Domain.Model.BinaryDownload> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/binarydownload/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "2877f723-dfba-7cc7-cc3f-c6f45c016d5f")]
		List<global::Repository.Domain.Model.BinaryDownload> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/binarydownload/count?filter={filter}", Public = true, ID = "8f84c301-0a97-29af-0d3a-67f19ae3ced5")]
		int GetCountBySelection(Guid id, string filter = null);

		/// <summary>
		/// Returns a single SyntheticRootEntity, not a list; appendPrivileges defaults to false.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/binarydownload/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "e507a779-78a8-4808-623d-d7d2458ca24a")]
		global::Repository.Domain.Model.SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/binarydownload/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "92cb7a03-1fcf-819d-7115-fbc6e609401a")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// The path supplies id and the body supplies tableDefinition; sortColumn defaults to null
		/// and orderAscending to true.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/binarydownload/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "ebbb5d3a-eb45-44a1-d529-055ec7875ab4")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Creates a Selection from an optional filter only; the template carries no id.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/binarydownload?filter={filter}", Public = true, ID = "0abec2cb-aec3-8db6-16d6-4631a7beab2f")]
		Selection CreateSelectionByType(string filter = null);
	}
}
