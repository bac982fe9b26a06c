/*
 * Declares the selection-scoped REST contract for App records, laid out route for route like the
 * AppStatus one but under /app paths. It adds a PATCH that sends a SyntheticRootEntity to a
 * selection. Routes with {id} name one selection, while CreateTable and CreateSelectionByType take
 * no id and work on the type as a whole.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	public interface IApp_SelectionTableResource
	{
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "c20253d9-b328-06c4-e605-9786044bc117")]
		List<global::Repository.Domain.Model.App> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "914a3f98-92eb-2037-2f17-f36ebeb7ff42")]
		List<global::Repository.Domain.Model.App> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app/count?filter={filter}", Public = true, ID = "fbfdf04a-868e-9a8c-488d-26a3b29faf25")]
		int GetCountBySelection(Guid id, string filter = null);

		/// <summary>
		/// Returns one SyntheticRootEntity; UpdateSelectionBySynthetic below uses the same template
		/// with PATCH.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "e51602a0-d0c8-17a6-d36d-40a1c03dc690")]
		global::Repository.Domain.Model.SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/app/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "34461fde-d6e6-1005-c846-7e1771d6fe47")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// The body supplies tableDefinition and the path supplies id; sortColumn stays null and
		/// orderAscending true unless the query sets them.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/app/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "f734f282-bf6c-e7c7-4581-bcf43e14a89c")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/app?filter={filter}", Public = true, ID = "0bbb2ac0-4e93-98e8-9923-ad5af4f9ff33")]
		Selection CreateSelectionByType(string filter = null);

		/// <summary>
		/// Returns void, so the caller gets no entity back; the body gives item, the path gives id
		/// and the query an optional filter.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.PATCH, URITemplate = "/selection/{id}/app/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "ef8a10e9-e3ca-e128-644d-bb81872b60f3")]
		void UpdateSelectionBySynthetic(global::Repository.Domain.Model.SyntheticRootEntity item, Guid id, string filter = null);
	}
}
