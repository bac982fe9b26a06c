using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.Resource
{
	/// <summary>
	/// Server node configuration reached through a selection. The condensed GET and the DELETE
	/// share the path /selection/{id}/servernodeconfiguration and differ only by HTTP method. For
	/// both table routes, skip and take default to 0 and orderAscending defaults to true.
	/// CreateSelectionByType is a POST without a body that builds a Selection from the filter. The
	/// matching synthetic PUT is in IServerNodeConfigurationSelectionResource.
	/// </summary>
	public interface IServerNodeConfiguration_SelectionTableResource
	{
		/// <summary>
		/// Returns all the items in the Repo list as Condensed
		/// </summary>
		/// <returns>Returns all the items in the Repo list</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/selection/{id}/servernodeconfiguration?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",ID = "5aa410da-694f-cb2d-0391-f550f899e02c")]
		List<ServerNodeConfiguration> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns all the items in the Repo list
		/// </summary>
		/// <returns>Returns all the items in the Repo list</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/selection/{id}/servernodeconfiguration/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",ID = "ae38ab81-a9c6-262a-2d8a-32bdc528bc41")]
		List<ServerNodeConfiguration> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns the number of items in the Repo list
		/// </summary>
		/// <param name="filter">Filter string to limit the number of items</param>
		/// <returns>Count of the items in the Repo list</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/selection/{id}/servernodeconfiguration/count?filter={filter}",ID = "748f6620-2612-86dd-6aae-de0473766599")]
		int GetCountBySelection(Guid id, string filter = null);

		/// <summary>
		/// Gets synthetic data for servernodeconfiguration
		/// </summary>
		/// <param name="id">Id of the selection</param>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/selection/{id}/servernodeconfiguration/synthetic?filter={filter}&privileges={appendPrivileges}",ID = "4b002af0-be75-4775-c36f-0b1647e24062")]
		SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns a ServerNodeConfiguration table
		/// </summary>
		/// <param name="tableDefinition"> TableDefinition with a basic column selection</param>
		/// <param name="filter">expression to filter on</param>
		/// <param name="skip">number of child records to skip from the start</param>
		/// <param name="take">max number of child records to get</param>
		/// <param name="sortColumn">name of the property to sort the data on</param>
		/// <param name="orderAscending">order ascending on sortcolumn</param>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "tableDefinition", URITemplate = "/servernodeconfiguration/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",ID = "d3ce4176-6e19-1964-6c17-0a4d8cc16ddf")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Returns a ServerNodeConfiguration table
		/// </summary>
		/// <param name="tableDefinition"> TableDefinition with a basic column selection</param>
		/// <param name="id">id of the parent entity</param>
		/// <param name="filter">expression to filter on</param>
		/// <param name="skip">number of child records to skip from the start</param>
		/// <param name="take">max number of child records to get</param>
		/// <param name="sortColumn">name of the property to sort the data on</param>
		/// <param name="orderAscending">order ascending on sortcolumn</param>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "tableDefinition", URITemplate = "/selection/{id}/servernodeconfiguration/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",ID = "4bbdddcc-d4e9-9ab8-7aa2-4a1f2c2ac65e")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Returns the Selection Of a ServerNodeConfiguration
		/// </summary>
		/// <param name="filter">expression to filter on</param>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, URITemplate = "/selection/servernodeconfiguration?filter={filter}",ID = "2ab7cd4a-c1ac-6039-ad15-f24d0d0740d5")]
		Selection CreateSelectionByType(string filter = null);

		/// <summary>
		/// Deletes synthetic data for servernodeconfiguration
		/// </summary>
		/// <param name="id">Id of the selection</param>
		[RESTMethod(Method = HTTPMethod.DELETE, Public = true, URITemplate = "/selection/{id}/servernodeconfiguration?filter={filter}",ID = "a088568d-1ff2-b4eb-052f-ef5afe327376")]
		void DeleteBySelection(Guid id, string filter = null);
	}
}
