/*
 * Declares the REST contract for BinaryDownload records, built the same way as the BinaryDelete
 * one. It offers a get by Guid, condensed and full listings, a count, and a POST that previews
 * privileges for an item in the body.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	public interface IBinaryDownload_CrudResource
	{
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/binarydownload/{id}?privileges={appendPrivileges}", Public = true, ID = "7c05f11a-a107-a829-e997-8d9d52873aa5")]
		global::Repository.Domain.Model.BinaryDownload Get(Guid id, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/binarydownload?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "a65ae012-213c-393a-b526-1e9bbaf4a4cf")]
		List<global::Repository.Domain.Model.BinaryDownload> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Takes the same parameters as GetAllAsCondensed but sits under the /full suffix of the
		/// path.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/binarydownload/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "b4045591-1c0f-6ce4-a62a-1ad0bad86734")]
		List<global::Repository.Domain.Model.BinaryDownload> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/binarydownload/count?filter={filter}", Public = true, ID = "38f300dc-bed6-202f-a83e-4911c995246b")]
		int GetCount(string filter = null);

		/// <summary>
		/// Posts the item in the body. privilegesFilter defaults to 4294967295 (2^32 − 1) when the
		/// query leaves it out, and the method returns strings.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/binarydownload/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "84f5cce4-3bf5-4bac-9cf3-529a26087530")]
		List<string> PreviewPrivileges(global::Repository.Domain.Model.BinaryDownload item, long privilegesFilter = 4294967295L);
	}
}
