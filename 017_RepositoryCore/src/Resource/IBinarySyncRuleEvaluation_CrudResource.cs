/*
 * Declares the REST contract for BinarySyncRuleEvaluation records. It fetches one by Guid, lists
 * condensed or full with filter, ordering and privileges options, counts with a filter, and
 * previews privileges for a posted item. Only the preview route uses POST and a body parameter.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	public interface IBinarySyncRuleEvaluation_CrudResource
	{
		/// <summary>
		/// id comes from the path segment; privileges are appended only when the query sets them to
		/// true.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/binarysyncruleevaluation/{id}?privileges={appendPrivileges}", Public = true, ID = "0a80cb50-448c-c183-7f80-269863643c07")]
		global::Repository.Domain.Model.BinarySyncRuleEvaluation Get(Guid id, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/binarysyncruleevaluation?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "ea826dc2-5752-7eb1-cf3f-643780848577")]
		List<global::Repository.Domain.Model.BinarySyncRuleEvaluation> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/binarysyncruleevaluation/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "e8a57e09-6581-211a-3845-87b73b9c677f")]
		List<global::Repository.Domain.Model.BinarySyncRuleEvaluation> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Filter is the only query value, and the result is an int.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/binarysyncruleevaluation/count?filter={filter}", Public = true, ID = "57dc1650-e782-b243-4b98-f430ce357a32")]
		int GetCount(string filter = null);

		/// <summary>
		/// item is read from the body; privilegesFilter falls back to 4294967295 (2^32 − 1) when
		/// omitted, and the method returns a list of strings.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.POST, URITemplate = "/binarysyncruleevaluation/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "84d17c02-2b24-7396-f2e2-060f4ec397d8")]
		List<string> PreviewPrivileges(global::Repository.Domain.Model.BinarySyncRuleEvaluation item, long privilegesFilter = 4294967295L);
	}
}
