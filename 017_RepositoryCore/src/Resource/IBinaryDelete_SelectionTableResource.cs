/*
 * Declares the selection-scoped REST contract for BinaryDelete records. It lists, counts and
 * builds a synthetic root for the records of one selection, and makes tables and new selections
 * over the type. The {id} placeholder fills the Guid id parameter, and filter, ordering and paging
 * come from the query string.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	public interface IBinaryDelete_SelectionTableResource
	{
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/binarydelete?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "35035fb9-a588-aa8b-7123-2d37f8bb1560")]
		List<global::Repository.Domain.Model.BinaryDelete> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/binarydelete/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "524544bd-bff9-8726-44c6-15dd16493dc3")]
		List<global::Repository.Domain.Model.BinaryDelete> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Counts by selection and filter only; there is no ordering or privileges option.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/binarydelete/count?filter={filter}", Public = true, ID = "02a109f8-d1a6-4cbb-2192-c0f8a08850a4")]
		int GetCountBySelection(Guid id, string filter = null);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/binarydelete/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "41111b63-554c-ad7f-11e5-d6a86bdba92e")]
		global::Repository.Domain.Model.SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

		/// <summary>
		/// Works on the whole type because its template has no /selection/{id} prefix. skip and
		/// take default to 0.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/binarydelete/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "03d798a1-498b-4059-1929-2206833fe1e2")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/binarydelete/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "d601018e-8895-f039-5dd4-7011ca848a79")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// POST with no body parameter and no id; the optional filter is the only input, and a
		/// Selection comes back.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/binarydelete?filter={filter}", Public = true, ID = "e2f45b1d-20fd-6b4c-5cf8-f54c7f62a5ef")]
		Selection CreateSelectionByType(string filter = null);
	}
}
