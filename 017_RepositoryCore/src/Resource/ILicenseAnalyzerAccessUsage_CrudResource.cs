/*
 * Declares read-only and privilege-preview REST routes for LicenseAnalyzerAccessUsage under
 * /license/analyzeraccessusage. Unlike the access type interfaces, it declares no Add, AddMany,
 * Update or Delete route.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	// Basic functionality for LicenseAnalyzerAccessUsage
	public interface ILicenseAnalyzerAccessUsage_CrudResource
	{
		/// <summary>
		/// The Guid comes from the path; appendPrivileges defaults to false.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzeraccessusage/{id}?privileges={appendPrivileges}", ID = "d6b3f422-28f7-c875-713d-a621f6c4af7b")]
		LicenseAnalyzerAccessUsage Get(Guid id, bool appendPrivileges = false);

		/// <summary>
		/// The orderby and privileges query keys bind to orderBy and appendPrivileges.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzeraccessusage?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "b51dcee9-3407-3d4b-a594-4b2770e2294c")]
		List<LicenseAnalyzerAccessUsage> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// The full counterpart of GetAllAsCondensed, under the /full suffix.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzeraccessusage/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "1335f942-70bd-bd1e-0407-65ac3312d914")]
		List<LicenseAnalyzerAccessUsage> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns an int, narrowed only by filter.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzeraccessusage/count?filter={filter}", ID = "2a470378-a590-a625-3b2f-776ca1a3004f")]
		int GetCount(string filter = null);

		/// <summary>
		/// This is the only POST here. It takes item from the body, and privilegesFilter defaults
		/// to 4294967295, a value above int's range.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/license/analyzeraccessusage/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", ID = "961f4d8d-1c15-b2f5-3c0f-01ba22b737c8")]
		List<String> PreviewPrivileges(LicenseAnalyzerAccessUsage item, Int64 privilegesFilter = 4294967295);
	}
}
