/*
 * Declares the REST contract for App records: condensed and full listings, a filtered count, and a
 * PATCH update. The global:: prefix resolves App from the root Repository.Domain.Model namespace.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	public interface IApp_CrudResource
	{
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "7aa1794c-f77f-06fd-c8d1-7f3b05907e6b")]
		List<global::Repository.Domain.Model.App> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "05ddfd59-e691-6860-0577-660c7a93dc12")]
		List<global::Repository.Domain.Model.App> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/count?filter={filter}", Public = true, ID = "a9a35779-9db1-f021-9a88-c28f5a612864")]
		int GetCount(string filter = null);

		/// <summary>
		/// The path supplies id and the body supplies item; CanPartialUpdate is set on this route
		/// alone in the interface, and the App is returned.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.PATCH, URITemplate = "/app/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "7344f7af-761d-6ac0-5b97-734d3d9bd10f")]
		global::Repository.Domain.Model.App Update(global::Repository.Domain.Model.App item, Guid id, bool appendPrivileges = false);
	}
}
