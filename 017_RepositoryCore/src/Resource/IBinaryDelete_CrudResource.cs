/*
 * Declares the REST contract for BinaryDelete records. It fetches one by Guid, lists condensed or
 * full with filter and ordering, counts with an optional filter, and previews privileges for an
 * item posted in the body. Every route here is GET except the privileges preview, which is a POST.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	public interface IBinaryDelete_CrudResource
	{
		/// <summary>
		/// The Guid comes from the {id} segment; privileges are left out unless the query sets them
		/// to true.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/binarydelete/{id}?privileges={appendPrivileges}", Public = true, ID = "314c04f3-1692-3b02-d520-31ce00f12432")]
		global::Repository.Domain.Model.BinaryDelete Get(Guid id, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/binarydelete?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "fb824d33-2910-2a0c-ac17-c2f3a7f61f41")]
		List<global::Repository.Domain.Model.BinaryDelete> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/binarydelete/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "8df9ddcd-c625-e62b-81eb-469342c39545")]
		List<global::Repository.Domain.Model.BinaryDelete> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/binarydelete/count?filter={filter}", Public = true, ID = "0d9e2cc5-27c6-5b1c-2ffe-b49254a71828")]
		int GetCount(string filter = null);

		/// <summary>
		/// privilegesFilter is a long that defaults to 4294967295, which is 2^32 − 1, so its low 32
		/// bits are all set unless the query gives another value. The result is a list of strings.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/binarydelete/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "d7fd2d54-520a-6c6f-bcd8-ae1b4818ff5c")]
		List<string> PreviewPrivileges(global::Repository.Domain.Model.BinaryDelete item, long privilegesFilter = 4294967295L);
	}
}
