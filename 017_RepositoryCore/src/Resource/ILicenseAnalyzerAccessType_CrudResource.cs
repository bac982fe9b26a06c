/*
 * Declares the CRUD and privilege-preview REST routes for LicenseAnalyzerAccessType under
 * /license/analyzeraccesstype. Single-entity routes take the Guid id from the path, and list and
 * count routes take optional filter and orderby query values. Writes take the entity from the
 * request body named by BodyParameter. Reads and writes alike read appendPrivileges from the
 * privileges query key.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	// Basic functionality for LicenseAnalyzerAccessType
	public interface ILicenseAnalyzerAccessType_CrudResource
	{
		/// <summary>
		/// appendPrivileges defaults to false when the privileges query value is absent.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzeraccesstype/{id}?privileges={appendPrivileges}", ID = "190b1016-4e2e-6e80-3cfa-0e8a2142a6bd")]
		LicenseAnalyzerAccessType Get(Guid id, bool appendPrivileges = false);

		/// <summary>
		/// Shares its base path with GetDefault in the matching default resource, which uses a
		/// listentries query value instead of filter, orderby and privileges.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzeraccesstype?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "07e1c287-c006-b35c-52a8-a04425f5065a")]
		List<LicenseAnalyzerAccessType> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// The full counterpart of GetAllAsCondensed, served under the /full suffix with identical
		/// parameters.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzeraccesstype/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "70caed75-a417-1bb4-9afa-67cbc8bdbeb8")]
		List<LicenseAnalyzerAccessType> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns an int, narrowed only by filter.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzeraccesstype/count?filter={filter}", ID = "a573ec2f-0c22-a12c-e227-57830e52d27e")]
		int GetCount(string filter = null);

		/// <summary>
		/// The body binds to item and posts to the bare collection path, while lists go to /many.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/license/analyzeraccesstype?privileges={appendPrivileges}", BodyParameter = "item", ID = "aa34ff9f-e216-6289-1f8d-0185b1dfa867")]
		LicenseAnalyzerAccessType Add(LicenseAnalyzerAccessType item, bool appendPrivileges = false);

		/// <summary>
		/// Takes a List from the body as items and returns a List of the same type.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/license/analyzeraccesstype/many?privileges={appendPrivileges}", BodyParameter = "items", ID = "40013ba5-0829-f461-636e-00350cfa0b2b")]
		List<LicenseAnalyzerAccessType> AddMany(List<LicenseAnalyzerAccessType> items, bool appendPrivileges = false);

		/// <summary>
		/// Takes a candidate item in the body and answers with a bool; no path id or query value is
		/// involved.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/license/analyzeraccesstype/previewcreateprivilege", BodyParameter = "item", ID = "1155ba03-b1f9-b3b1-e8c6-e487cffd2122")]
		bool PreviewCreatePrivilege(LicenseAnalyzerAccessType item);

		/// <summary>
		/// Returns a list of strings for item. When privilegesFilter is absent it defaults to
		/// 4294967295, which is larger than int's maximum of 2147483647 and so needs Int64.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/license/analyzeraccesstype/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", ID = "85f90af6-cdba-bd95-4395-6b59426e4985")]
		List<String> PreviewPrivileges(LicenseAnalyzerAccessType item, Int64 privilegesFilter = 4294967295);

		/// <summary>
		/// This is the only route in the interface with CanPartialUpdate set. The body binds to
		/// item and the path supplies id, even though item comes first in the parameter list.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Put, Public = true, URITemplate = "/license/analyzeraccesstype/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, ID = "06713bc9-2dcd-aff9-36de-0761d2de0cf2")]
		LicenseAnalyzerAccessType Update(LicenseAnalyzerAccessType item, Guid id, bool appendPrivileges = false);

		/// <summary>
		/// Returns void, so the client gets no entity back from a delete.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Delete, Public = true, URITemplate = "/license/analyzeraccesstype/{id}", ID = "aff1a9d3-c4ce-35c9-ee75-33ddaef7d339")]
		void Delete(Guid id);
	}
}
