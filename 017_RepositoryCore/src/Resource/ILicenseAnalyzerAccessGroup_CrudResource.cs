using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;
using Repository.Localization;
using Repository.WebSocketServer;

namespace Repository.Core.Resource
{
	/// <summary>
	/// Full CRUD contract for analyzer access groups under "/license/analyzeraccessgroup". Add and
	/// AddMany reject an empty GUID id with error 201001 and a missing name with error 201002, and
	/// error 201003 signals that id and name may only be set internally. AddMany keeps input order.
	/// Update allows partial updates, through CanPartialUpdate = true, and takes the target from
	/// the route id; it lists the name and internal-set checks but not the empty-id check.
	/// PreviewPrivileges defaults to 4294967295, all 32 bits set, so every privilege is checked
	/// unless narrowed.
	/// </summary>
	public interface ILicenseAnalyzerAccessGroup_CrudResource
	{

		/// <summary>
        /// Get one item by Id.
        /// This function returns one item (LicenseAnalyzerAccessGroup) by Id and all columns.
        /// <param name="id">Table identifier</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <returns>LicenseAnalyzerAccessGroup</returns>
        /// </summary>
        [RESTMethod(ID = "0651e0f5-0cc6-f128-355c-da69c62ab419", Method = HTTPMethod.GET, URITemplate = "/license/analyzeraccessgroup/{id}?privileges={appendPrivileges}", Public = true)]
        LicenseAnalyzerAccessGroup Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Get LicenseAnalyzerAccessGroup data as condensed list.
        /// This function returns a condensed list of LicenseAnalyzerAccessGroups.
        /// It can take filters, orderby and also returns only first 100 entries.
        /// <param name="filter">Filter values</param>
        /// <param name="orderBy">Order by value, default Order is Ascending and no need to specify this.. but if needed, mentioned at Sorters.cs</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <returns>List<LicenseAnalyzerAccessGroup></returns>
        /// </summary>
        [RESTMethod(ID = "42fc2d58-e099-948c-158a-f0fc1df88f76", Method = HTTPMethod.GET, URITemplate = "/license/analyzeraccessgroup?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true)]
        List<LicenseAnalyzerAccessGroup> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get LicenseAnalyzerAccessGroup data.
        /// This function returns all LicenseAnalyzerAccessGroups with all columns.
        /// <param name="filter">Filter values</param>
        /// <param name="orderBy">Order by value, default Order is Ascending and no need to specify this.. but if needed, mentioned at Sorters.cs</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <returns>List<LicenseAnalyzerAccessGroup></returns>
        /// </summary>
        [RESTMethod(ID = "f59077d4-6a60-a840-ed91-8ede5e990131", Method = HTTPMethod.GET, URITemplate = "/license/analyzeraccessgroup/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true)]
        List<LicenseAnalyzerAccessGroup> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get LicenseAnalyzerAccessGroup count.
        /// This function returns the number of LicenseAnalyzerAccessGroups that match filter.
        /// <param name="filter">Filter values</param>
        /// <returns>Integer</returns>
        /// </summary>
        [RESTMethod(ID = "2acb3fe9-e53e-22b3-2cc0-5b0659fa3786", Method = HTTPMethod.GET, URITemplate = "/license/analyzeraccessgroup/count?filter={filter}", Public = true)]
        int GetCount(string filter = null);

        /// <summary>
        /// Post one item.
        /// This function returns one item (LicenseAnalyzerAccessGroup).
        /// <param name="item">LicenseAnalyzerAccessGroup</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <exception cref="ResourceAlreadyExistsException&lt;LicenseAnalyzerAccessGroup&gt;">Error code 100000. LicenseAnalyzerAccessGroup already exists</exception>  
        /// <exception cref="BadRequestException">Error code 201001. Access group id must not be an empty guid</exception>  
        /// <exception cref="BadRequestException">Error code 201002. Access group name must be specified</exception>  
        /// <exception cref="BadRequestException">Error code 201003. Access group id and name are only allowed to be set internally</exception>  
        /// <exception cref="BadRequestException">Error code 201004. Access group \"left quote\"{0}\"right quote\" does not exist</exception>  
        /// <returns>LicenseAnalyzerAccessGroup</returns>
        /// </summary>
        [RESTMethod(ID = "18d6234b-cac5-3324-141c-58a85b57d6cb", Method = HTTPMethod.POST, BodyParameter = "item", URITemplate = "/license/analyzeraccessgroup?privileges={appendPrivileges}", Public = true)]
        LicenseAnalyzerAccessGroup Add(LicenseAnalyzerAccessGroup item, bool appendPrivileges = false);

        /// <summary>
        /// Post multiple resources.
        /// This function creates LicenseAnalyzerAccessGroup resources in the order received from the input collection.
        /// <param name="items">LicenseAnalyzerAccessGroups</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <exception cref="ResourceAlreadyExistsException&lt;LicenseAnalyzerAccessGroup&gt;">Error code 100000. LicenseAnalyzerAccessGroup already exists</exception>  
        /// <exception cref="BadRequestException">Error code 201001. Access group id must not be an empty guid</exception>  
        /// <exception cref="BadRequestException">Error code 201002. Access group name must be specified</exception>  
        /// <exception cref="BadRequestException">Error code 201003. Access group id and name are only allowed to be set internally</exception>  
        /// <exception cref="BadRequestException">Error code 201004. Access group \"left quote\"{0}\"right quote\" does not exist</exception>  
        /// <returns>List<LicenseAnalyzerAccessGroup></returns>
        /// </summary>
        [RESTMethod(ID = "ceb54095-b85c-d9f6-aa0d-7f99f0acb140", Method = HTTPMethod.POST, BodyParameter = "items", URITemplate = "/license/analyzeraccessgroup/many?privileges={appendPrivileges}", Public = true)]
        List<LicenseAnalyzerAccessGroup> AddMany(List<LicenseAnalyzerAccessGroup> items, bool appendPrivileges = false);

        /// <summary>
        /// Check if current user has ownership privilege on resource.
        /// This function checks if current user, has create privilege on resource.
        /// <param name="item">LicenseAnalyzerAccessGroup</param>
        /// <returns>bool</returns>
        /// </summary>
        [RESTMethod(ID = "2082e470-baf6-2b6b-0987-28b5b9eb87b6", Method = HTTPMethod.POST, BodyParameter = "item", URITemplate = "/license/analyzeraccessgroup/previewcreateprivilege", Public = true)]
        bool PreviewCreatePrivilege(LicenseAnalyzerAccessGroup item);

        /// <summary>
        /// Check privileges on resource.
        /// This function checks if current user, can perform the privileges for the given resource.
        /// <param name="item">LicenseAnalyzerAccessGroup</param>
        /// <param name="privilegesFilter">Filter privileges.</param>
        /// <returns>List<ResourcePrivilege></returns>
        /// </summary>
        [RESTMethod(ID = "511cd348-efad-e559-de3c-3e26178e03a8", Method = HTTPMethod.POST, BodyParameter = "item", URITemplate = "/license/analyzeraccessgroup/previewprivileges?privilegesFilter={privilegesFilter}", Public = true)]
        List<string> PreviewPrivileges(LicenseAnalyzerAccessGroup item, long privilegesFilter = 4294967295L);

        /// <summary>
        /// Update one item.
        /// This function returns one item (LicenseAnalyzerAccessGroup). 
        /// <param name="item">LicenseAnalyzerAccessGroup</param>
        /// <param name="id">LicenseAnalyzerAccessGroup identifier</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <exception cref="ResourceNotFoundException&lt;LicenseAnalyzerAccessGroup&gt;">Error code 100001. LicenseAnalyzerAccessGroup not found</exception>  
        /// <exception cref="ResourceAccessDeniedException" >Error code 100003. Failed to authorize write access to LicenseAnalyzerAccessGroup</exception>  
        /// <exception cref="BadRequestException">Error code 201002. Access group name must be specified</exception>  
        /// <exception cref="BadRequestException">Error code 201003. Access group id and name are only allowed to be set internally</exception>  
        /// <exception cref="BadRequestException">Error code 201004. Access group \"left quote\"{0}\"right quote\" does not exist</exception>  
        /// <returns>LicenseAnalyzerAccessGroup</returns>
        /// </summary>
        [RESTMethod(ID = "d65b2a6d-36fd-8303-e95f-9f4b99697cd2", Method = HTTPMethod.PUT, BodyParameter = "item", URITemplate = "/license/analyzeraccessgroup/{id}?privileges={appendPrivileges}", CanPartialUpdate = true, Public = true)]
        LicenseAnalyzerAccessGroup Update(LicenseAnalyzerAccessGroup item, Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Delete one item.
        /// This function deletes the resource.        
        /// <param name="id">LicenseAnalyzerAccessGroup identifier</param>
        /// <exception cref="ResourceNotFoundException&lt;LicenseAnalyzerAccessGroup&gt;">Error code 100001. LicenseAnalyzerAccessGroup not found</exception>  
        /// <exception cref="ResourceAccessDeniedException" >Error code 100003. Failed to authorize write access to LicenseAnalyzerAccessGroup</exception>  
        /// </summary>
        [RESTMethod(ID = "7c892046-fe44-58cf-97a2-e4ff559e2d3b", Method = HTTPMethod.DELETE, URITemplate = "/license/analyzeraccessgroup/{id}", Public = true)]
        void Delete(Guid id);
    }
}
