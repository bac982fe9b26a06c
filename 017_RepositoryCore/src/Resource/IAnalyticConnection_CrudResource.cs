/*
 * Public REST contract for AnalyticConnection items: get by ID, condensed and full listings, a
 * count, single and bulk add, create and privilege previews, update by ID and delete by ID, routed
 * under /analyticconnection.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Resource;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	public interface IAnalyticConnection_CrudResource
	{
		/// <summary>
		/// appendPrivileges is a query flag defaulting to false and travels as the privileges key;
		/// Get, both listings, Add, AddMany and Update take it.
		/// </summary>
		[RESTMethod(URITemplate = "/analyticconnection/{id}?privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "355c708b-8cc3-5efb-640d-3ffd1e08cb92")]
		AnalyticConnection Get(Guid id, bool appendPrivileges = false);

		/// <summary>
		/// The condensed listing and the /full variant take the same optional filter and orderby
		/// values and differ only in route and method.
		/// </summary>
		[RESTMethod(URITemplate = "/analyticconnection?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "0fb4c146-3c02-ee1c-e91e-9efe91df62dc")]
		List<AnalyticConnection> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(URITemplate = "/analyticconnection/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "2150436b-a1aa-7908-ac32-5f9003afa14e")]
		List<AnalyticConnection> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(URITemplate = "/analyticconnection/count?filter={filter}", Method = HTTPMethod.GET, Public = true, ID = "78e3042c-1828-3ce9-e15d-b0e06bf78c2f")]
		int GetCount(string filter = null);

		/// <summary>
		/// BodyParameter names the argument that takes the request body: item here, items for
		/// AddMany.
		/// </summary>
		[RESTMethod(URITemplate = "/analyticconnection?privileges={appendPrivileges}", Method = HTTPMethod.POST, BodyParameter = "item", Public = true, ID = "1242bd59-0c35-e342-6e1c-64de1c0c5061")]
		AnalyticConnection Add(AnalyticConnection item, bool appendPrivileges = false);

		[RESTMethod(URITemplate = "/analyticconnection/many?privileges={appendPrivileges}", Method = HTTPMethod.POST, BodyParameter = "items", Public = true, ID = "58ca10f6-153e-21fc-3d75-0bcf50cf9a43")]
		List<AnalyticConnection> AddMany(List<AnalyticConnection> items, bool appendPrivileges = false);

		[RESTMethod(URITemplate = "/analyticconnection/previewcreateprivilege", Method = HTTPMethod.POST, BodyParameter = "item", Public = true, ID = "55443f01-5c41-9ca2-6a80-86aac351274a")]
		bool PreviewCreatePrivilege(AnalyticConnection item);

		/// <summary>
		/// privilegesFilter defaults to 4294967295, which is 2^32 − 1, so all of its low 32 bits
		/// are set.
		/// </summary>
		[RESTMethod(URITemplate = "/analyticconnection/previewprivileges?privilegesFilter={privilegesFilter}", Method = HTTPMethod.POST, BodyParameter = "item", Public = true, ID = "b7305c27-171b-3791-28b5-ae338465c151")]
		List<string> PreviewPrivileges(AnalyticConnection item, long privilegesFilter = 4294967295L);

		/// <summary>
		/// A PUT with CanPartialUpdate set, taking the item from the body and the ID from the {id}
		/// path segment.
		/// </summary>
		[RESTMethod(URITemplate = "/analyticconnection/{id}?privileges={appendPrivileges}", Method = HTTPMethod.PUT, BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "1207fd51-3eda-81ff-954d-d190b921f9ae")]
		AnalyticConnection Update(AnalyticConnection item, Guid id, bool appendPrivileges = false);

		/// <summary>
		/// Delete returns nothing and takes no privileges flag.
		/// </summary>
		[RESTMethod(URITemplate = "/analyticconnection/{id}", Method = HTTPMethod.DELETE, Public = true, ID = "61ccbe83-7862-fdf4-f5b5-a62ad788e2f6")]
			void Delete(Guid id);
	}
}
