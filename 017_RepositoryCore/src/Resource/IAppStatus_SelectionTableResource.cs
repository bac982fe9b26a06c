/*
 * Declares the REST contract for AppStatus records that are read through a selection, and for
 * building tables and selections over that type. Each method's RESTMethod attribute binds it to an
 * HTTP verb and a URI template, and the names in braces match the method parameters. Omitted query
 * values fall back to the C# defaults: null text, no privileges, ascending order, and skip and
 * take at 0.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	public interface IAppStatus_SelectionTableResource
	{
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/appstatus?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "216b28c8-1002-e3c1-bfb1-1de5524e8763")]
		List<AppStatus> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/appstatus/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "664cc18c-4107-f432-afd7-b2ea1a913d36")]
		List<AppStatus> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Takes only a filter, so the count has no ordering or privileges option and returns a
		/// plain int.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/appstatus/count?filter={filter}", Public = true, ID = "08ad535c-e0a4-5901-af7b-bdf0caf37574")]
		int GetCountBySelection(Guid id, string filter = null);

		/// <summary>
		/// Returns a single SyntheticRootEntity for the selection rather than a list of AppStatus.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/appstatus/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "9b381ed7-73a3-3090-6cc7-bcc1b3b04189")]
		global::Repository.Domain.Model.SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/appstatus/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "380e8915-04de-4361-1f8c-5c3162f3b23c")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// tableDefinition is first in the signature and is read from the body, since it is named
		/// as BodyParameter; id comes from the path.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/appstatus/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "bcfe87f6-2d79-1bf1-dd41-d1ab0adcffa1")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Needs no id: the POST carries only an optional filter in the query and returns a
		/// Selection.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/appstatus?filter={filter}", Public = true, ID = "2922a72e-7f6d-810f-a2f5-1d5cc3147491")]
		Selection CreateSelectionByType(string filter = null);
	}
}
