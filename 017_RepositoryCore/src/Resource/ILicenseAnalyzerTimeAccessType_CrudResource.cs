/*
 * Declares the CRUD and privilege-preview REST routes for LicenseAnalyzerTimeAccessType under
 * /license/analyzertimeaccesstype. Single-entity routes take the Guid id from the path, and list
 * and count routes take optional filter and orderby query values. Writes take the entity from the
 * request body named by BodyParameter. appendPrivileges is read from the privileges query key and
 * defaults to false.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	// Basic functionality for LicenseAnalyzerTimeAccessType
	public interface ILicenseAnalyzerTimeAccessType_CrudResource
	{
		/// <summary>
		/// The Guid comes from the path segment; privileges is optional.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzertimeaccesstype/{id}?privileges={appendPrivileges}", ID = "89c08b13-ef2c-bc78-30a5-b83fe7fbcad7")]
		LicenseAnalyzerTimeAccessType Get(Guid id, bool appendPrivileges = false);

		/// <summary>
		/// Shares its base path with GetDefault in the matching default resource, which uses a
		/// listentries query value instead.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzertimeaccesstype?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "630703b1-6bc7-cf30-bfcb-a398373d1590")]
		List<LicenseAnalyzerTimeAccessType> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// The full counterpart of GetAllAsCondensed, under the /full suffix with identical
		/// parameters.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzertimeaccesstype/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "eeae2dd5-4714-a8ba-8733-d86eae92e195")]
		List<LicenseAnalyzerTimeAccessType> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Returns an int, narrowed only by filter.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzertimeaccesstype/count?filter={filter}", ID = "a717c503-8e52-0f5b-7031-cc694359032b")]
		int GetCount(string filter = null);

		/// <summary>
		/// The body binds to item and posts to the bare collection path, while lists go to /many.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/license/analyzertimeaccesstype?privileges={appendPrivileges}", BodyParameter = "item", ID = "c8b04736-fa7c-86e0-96e9-712de70b2566")]
		LicenseAnalyzerTimeAccessType Add(LicenseAnalyzerTimeAccessType item, bool appendPrivileges = false);

		/// <summary>
		/// Takes a List from the body as items and returns a List of the same type.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/license/analyzertimeaccesstype/many?privileges={appendPrivileges}", BodyParameter = "items", ID = "b4f31fce-4170-d103-ee2f-80b3b9ee9989")]
		List<LicenseAnalyzerTimeAccessType> AddMany(List<LicenseAnalyzerTimeAccessType> items, bool appendPrivileges = false);

		/// <summary>
		/// Takes a candidate item in the body and answers with a bool; no path id or query value is
		/// involved.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/license/analyzertimeaccesstype/previewcreateprivilege", BodyParameter = "item", ID = "a3d35b55-cb8d-22e1-c91a-26ec24b7c7df")]
		bool PreviewCreatePrivilege(LicenseAnalyzerTimeAccessType item);

		/// <summary>
		/// Returns a list of strings for item. privilegesFilter defaults to 4294967295, which
		/// exceeds int's maximum of 2147483647 and so is typed Int64.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Post, Public = true, URITemplate = "/license/analyzertimeaccesstype/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", ID = "d0e473dd-a9b8-517a-8696-99656111e261")]
		List<String> PreviewPrivileges(LicenseAnalyzerTimeAccessType item, Int64 privilegesFilter = 4294967295);

		/// <summary>
		/// This is the only route in the interface with CanPartialUpdate set. The body binds to
		/// item and the path supplies id, even though item is listed first.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Put, Public = true, URITemplate = "/license/analyzertimeaccesstype/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, ID = "7f5b7e58-3e34-64f7-0182-b7e8fa617e04")]
		LicenseAnalyzerTimeAccessType Update(LicenseAnalyzerTimeAccessType item, Guid id, bool appendPrivileges = false);

		/// <summary>
		/// Returns void, so the client gets no entity back from a delete.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Delete, Public = true, URITemplate = "/license/analyzertimeaccesstype/{id}", ID = "e8f6bd4e-1bb6-b46f-c8a8-2a24c7f916bd")]
		void Delete(Guid id);
	}
}
