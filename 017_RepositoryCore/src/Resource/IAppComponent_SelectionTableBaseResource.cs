/*
 * Read and table endpoints for app components, returned as IAppComponent interfaces: unscoped and
 * selection-scoped listings in condensed and full form, and table building over all components or
 * over one selection.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Resource;

namespace Repository.Core.Resource
{
	public interface IAppComponent_SelectionTableBaseResource
	{
		/// <summary>
		/// Listing routes come in pairs, /appcomponent and /appcomponent/full, each repeated under
		/// /selection/{id}; all take optional filter, orderBy and appendPrivileges.
		/// </summary>
		[RESTMethod(URITemplate = "/appcomponent?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "a96816d1-ece9-7458-338f-0fea235f8731")]
		List<IAppComponent> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(URITemplate = "/appcomponent/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "7987329a-b66b-f72f-e2f8-7260fb0a309c")]
		List<IAppComponent> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(URITemplate = "/selection/{id}/appcomponent?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "3402fb49-cd8e-c83b-9163-500444db7503")]
		List<IAppComponent> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(URITemplate = "/selection/{id}/appcomponent/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "9ddfb930-de0f-053d-fc51-ace6ec1eda1c")]
		List<IAppComponent> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Table routes POST a TableDefinition body, with paging (skip, take) and sorting
		/// (sortColumn, orderAscending) in the query; their defaults are 0, 0, null and true.
		/// </summary>
		[RESTMethod(URITemplate = "/appcomponent/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", Public = true, ID = "bbdb98f8-0e04-0311-3963-41e7100b3105")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Differs from CreateTable only by the {id} path segment, bound to id.
		/// </summary>
		[RESTMethod(URITemplate = "/selection/{id}/appcomponent/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", Public = true, ID = "42d5051b-10d5-3d7e-a709-5082f5521be4")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
	}
}
