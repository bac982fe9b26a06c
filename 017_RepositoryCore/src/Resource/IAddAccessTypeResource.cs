/*
 * Non-public POST endpoints that add one access type, user, analyzer or professional, from a
 * selection: the request body binds to item, the selection ID comes from the {id} path segment,
 * and each returns a list of that access type.
 */
using System.Collections.Generic;
using System;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Resource;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	public interface IAddAccessTypeResource
	{
		/// <summary>
		/// All three routes share the prefix /selection/{id}/user/license/ and differ only in the
		/// last segment.
		/// </summary>
		[RESTMethod(URITemplate = "/selection/{id}/user/license/useraccesstype", Method = HTTPMethod.POST, BodyParameter = "item", Public = false, ID = "f5b8d5dd-5eff-4622-830b-5f7cde965552")]
		List<LicenseUserAccessType> AddUserAccessFromSelection(LicenseUserAccessType item, Guid id);

		[RESTMethod(URITemplate = "/selection/{id}/user/license/analyzeraccesstype", Method = HTTPMethod.POST, BodyParameter = "item", Public = false, ID = "a05d83f0-f893-4fc7-ba9c-e04865466719")]
		List<LicenseAnalyzerAccessType> AddAnalyzerAccessFromSelection(LicenseAnalyzerAccessType item, Guid id);

		[RESTMethod(URITemplate = "/selection/{id}/user/license/professionalaccesstype", Method = HTTPMethod.POST, BodyParameter = "item", Public = false, ID = "6b111450-866f-4abf-ab44-69ca2de9ae4e")]
		List<LicenseProfessionalAccessType> AddProfessionalAccessFromSelection(LicenseProfessionalAccessType item, Guid id);
	}
}
