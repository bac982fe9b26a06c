using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.Resource
{
	/// <summary>
	/// REST contract for schema events reached through a selection. Each route is keyed by its
	/// RESTMethod ID GUID, so keep that ID unchanged when editing a URITemplate. GET and DELETE
	/// share the path /selection/{id}/schemaevent and differ only by HTTP method, so a DELETE with
	/// the same id and filter acts on the set that the condensed GET lists. CreateTable and
	/// CreateTableBySelection take the table definition from the request body and paging from the
	/// query; skip and take both default to 0. CreateSelectionByType is a POST without a body and
	/// builds a Selection from the filter alone. Both synthetic methods share one path: GET reads
	/// the synthetic data, PUT writes it back.
	/// </summary>
	public interface ISchemaEvent_SelectionTableResource
	{
		/// <summary>
		/// Returns all the items in the Repo list as Condensed
		/// </summary>
		/// <returns>Returns all the items in the Repo list</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/selection/{id}/schemaevent?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",ID = "6f1677b7-dc3e-bc36-0f45-fb5a8449e34b")]
		List<SchemaEvent> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns all the items in the Repo list
		/// </summary>
		/// <returns>Returns all the items in the Repo list</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/selection/{id}/schemaevent/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",ID = "d9a190fb-485f-ef82-8274-ebe089aa9393")]
		List<SchemaEvent> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns the number of items in the Repo list
		/// </summary>
		/// <param name="filter">Filter string to limit the number of items</param>
		/// <returns>Count of the items in the Repo list</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/selection/{id}/schemaevent/count?filter={filter}",ID = "42d47104-549d-5bfc-fe68-74e7b9e1f788")]
		int GetCountBySelection(Guid id, string filter = null);

		/// <summary>
		/// Gets synthetic data for schema event
		/// </summary>
		/// <param name="id">Id of the selection</param>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/selection/{id}/schemaevent/synthetic?filter={filter}&privileges={appendPrivileges}",ID = "4bd6309a-74d5-cfc4-b487-051970651eaf")]
		SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns a SchemaEvent table
		/// </summary>
		/// <param name="tableDefinition"> TableDefinition with a basic column selection</param>
		/// <param name="filter">expression to filter on</param>
		/// <param name="skip">number of child records to skip from the start</param>
		/// <param name="take">max number of child records to get</param>
		/// <param name="sortColumn">name of the property to sort the data on</param>
		/// <param name="orderAscending">order ascending on sortcolumn</param>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "tableDefinition", URITemplate = "/schemaevent/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",ID = "1b6105d9-b835-1340-178b-cefc88377af3")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Returns a SchemaEvent table
		/// </summary>
		/// <param name="tableDefinition"> TableDefinition with a basic column selection</param>
		/// <param name="id">id of the parent entity</param>
		/// <param name="filter">expression to filter on</param>
		/// <param name="skip">number of child records to skip from the start</param>
		/// <param name="take">max number of child records to get</param>
		/// <param name="sortColumn">name of the property to sort the data on</param>
		/// <param name="orderAscending">order ascending on sortcolumn</param>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "tableDefinition", URITemplate = "/selection/{id}/schemaevent/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",ID = "43396380-912c-e805-df1e-ad86ad24af18")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Returns the Selection Of a SchemaEvent
		/// </summary>
		/// <param name="filter">expression to filter on</param>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, URITemplate = "/selection/schemaevent?filter={filter}",ID = "a5c027b3-45f8-6d91-faee-282eaede4b9b")]
		Selection CreateSelectionByType(string filter = null);

		/// <summary>
		/// Updates data in the synthetic data provider
		/// </summary>
		/// <param name="item">Item to update</param>
		/// <param name="id">Id of the selection</param>
		/// <param name="filter">Not for use in the table resource</param>
		[RESTMethod(Method = HTTPMethod.PUT, Public = true, BodyParameter = "item", URITemplate = "/selection/{id}/schemaevent/synthetic?filter={filter}",ID = "c5b35de7-2e69-59cf-866c-99260d0acb70")]
		void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

		/// <summary>
		/// Deletes synthetic data for schema event
		/// </summary>
		/// <param name="id">Id of the selection</param>
		[RESTMethod(Method = HTTPMethod.DELETE, Public = true, URITemplate = "/selection/{id}/schemaevent?filter={filter}",ID = "b7cb17ed-e8ec-bd18-b9d7-2df9d9cf097b")]
		void DeleteBySelection(Guid id, string filter = null);
	}

}
