/*
 * Public REST contract for AppContentQuota items: get by ID, condensed and full listings, a count,
 * a privileges preview and an update that can be partial, routed under /appcontentquota.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Resource;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	public interface IAppContentQuota_CrudResource
	{
		/// <summary>
		/// appendPrivileges defaults to false and travels as the privileges query key.
		/// </summary>
		[RESTMethod(URITemplate = "/appcontentquota/{id}?privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "54f8af99-9123-a0d3-6163-36deda89a251")]
		AppContentQuota Get(Guid id, bool appendPrivileges = false);

		[RESTMethod(URITemplate = "/appcontentquota?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "1722809f-f27c-1204-0705-7e66b1830832")]
		List<AppContentQuota> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(URITemplate = "/appcontentquota/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "ded47825-3e16-4879-ef24-1a3e9656c5f1")]
		List<AppContentQuota> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// GetCount takes only the optional filter and returns an int.
		/// </summary>
		[RESTMethod(URITemplate = "/appcontentquota/count?filter={filter}", Method = HTTPMethod.GET, Public = true, ID = "7f4e82d9-f799-4373-e598-b8916cc47e0a")]
		int GetCount(string filter = null);

		/// <summary>
		/// The item comes from the POST body; privilegesFilter defaults to 4294967295, which is
		/// 2^32 − 1, so all of its low 32 bits are set.
		/// </summary>
		[RESTMethod(URITemplate = "/appcontentquota/previewprivileges?privilegesFilter={privilegesFilter}", Method = HTTPMethod.POST, BodyParameter = "item", Public = true, ID = "e3d024cc-7c8f-e806-3dd8-65973db6aa5d")]
		List<string> PreviewPrivileges(AppContentQuota item, long privilegesFilter = 4294967295L);

		/// <summary>
		/// A PUT with CanPartialUpdate set, taking the item from the body and the ID from the {id}
		/// path segment.
		/// </summary>
		[RESTMethod(URITemplate = "/appcontentquota/{id}?privileges={appendPrivileges}", Method = HTTPMethod.PUT, BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "7302a16c-46f2-4e9b-3b1e-aeab2141a213")]
		AppContentQuota Update(AppContentQuota item, Guid id, bool appendPrivileges = false);

	}
}
