/*
 * Public REST contract for AnalyticConnection items through selections: listings, counts and
 * synthetic reads scoped by a selection ID in the path, table building with paging and sorting
 * over all items or one selection, creating a selection from a filter, updating a selection from a
 * synthetic entity, and deleting by selection.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Resource;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	public interface IAnalyticConnection_SelectionTableResource
	{
		/// <summary>
		/// Each route with {id} takes the selection ID as a Guid; filter, orderBy and
		/// appendPrivileges stay optional.
		/// </summary>
		[RESTMethod(URITemplate = "/selection/{id}/analyticconnection?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "0c9aa3ab-be7c-ca47-b812-cf46d567ed2a")]
		List<AnalyticConnection> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(URITemplate = "/selection/{id}/analyticconnection/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "2174137d-8b91-7bff-a774-8523918b7d14")]
		List<AnalyticConnection> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(URITemplate = "/selection/{id}/analyticconnection/count?filter={filter}", Method = HTTPMethod.GET, Public = true, ID = "37ea32dc-99f9-c7e6-b0f3-acdbf02d82e8")]
		int GetCountBySelection(Guid id, string filter = null);

		/// <summary>
		/// The synthetic GET and PUT share a route; only the HTTP method and the privileges query
		/// value differ.
		/// </summary>
		[RESTMethod(URITemplate = "/selection/{id}/analyticconnection/synthetic?filter={filter}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "ceb08e25-1c43-7424-72eb-bb083b87605d")]
		SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

		/// <summary>
		/// The TableDefinition comes from the body; skip and take default to 0, sortColumn to null
		/// and orderAscending to true, and this variant has no selection ID, unlike
		/// CreateTableBySelection.
		/// </summary>
		[RESTMethod(URITemplate = "/analyticconnection/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", Public = true, ID = "ddd6c0f3-ac0d-9034-cc36-297d6b16610a")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		[RESTMethod(URITemplate = "/selection/{id}/analyticconnection/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", Public = true, ID = "45d9c37e-4b64-df6a-1c59-667e0bc226d2")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// A POST with no body, only an optional filter, that returns a Selection for this type.
		/// </summary>
		[RESTMethod(URITemplate = "/selection/analyticconnection?filter={filter}", Method = HTTPMethod.POST, Public = true, ID = "79bf0232-4505-9e7a-3e15-0349446bbd88")]
		Selection CreateSelectionByType(string filter = null);

		[RESTMethod(URITemplate = "/selection/{id}/analyticconnection/synthetic?filter={filter}", Method = HTTPMethod.PUT, BodyParameter = "item", Public = true, ID = "46b2282d-8059-f6fb-3cdf-0224a41359b2")]
		void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

		/// <summary>
		/// Shares its route with the condensed selection listing minus the orderby and privileges
		/// values; the DELETE method tells them apart.
		/// </summary>
		[RESTMethod(URITemplate = "/selection/{id}/analyticconnection?filter={filter}", Method = HTTPMethod.DELETE, Public = true, ID = "3411b0f9-efec-1f9e-4d89-0f34fad56b42")]
		void DeleteBySelection(Guid id, string filter = null);
	}
}
