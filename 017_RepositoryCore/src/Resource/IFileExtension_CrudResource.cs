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
	/// REST contract for file extension records; each method's attribute binds it to a route and
	/// verb, and the route IDs identify endpoints, so changing an ID or template changes the public
	/// API. Get and the condensed list share the "/fileextension" path prefix with GetDefault in
	/// the default resource, which differs only by query parameter. PreviewPrivileges defaults its
	/// filter to 4294967295, which is 2^32 - 1, every bit of a 32-bit mask set, so all privileges
	/// are checked unless the caller narrows it. AddMany creates items in input order, so a failure
	/// partway through depends on that order. Delete is the only write here besides Add; this
	/// contract has no update route.
	/// </summary>
	public interface IFileExtension_CrudResource
	{

        /// <summary>
        /// Get one item by Id.
        /// This function returns one item (FileExtension) by Id and all columns.
        /// <param name="id">Table identifier</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <returns>FileExtension</returns>
        /// </summary>
        [RESTMethod(ID = "9071c218-234f-7e08-6959-70b16a92669a", Method = HTTPMethod.GET, URITemplate = "/fileextension/{id}?privileges={appendPrivileges}", Public = true)]
        FileExtension Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Get FileExtension data as condensed list.
        /// This function returns a condensed list of FileExtensions.
        /// It can take filters, orderby and also returns only first 100 entries.
        /// <param name="filter">Filter values</param>
        /// <param name="orderBy">Order by value, default Order is Ascending and no need to specify this.. but if needed, mentioned at Sorters.cs</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <returns>List<FileExtension></returns>
        /// </summary>
        [RESTMethod(ID = "647552ca-8e82-b49e-8956-de3dfa77cd0e", Method = HTTPMethod.GET, URITemplate = "/fileextension?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true)]
        List<FileExtension> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get FileExtension data.
        /// This function returns all FileExtensions with all columns.
        /// <param name="filter">Filter values</param>
        /// <param name="orderBy">Order by value, default Order is Ascending and no need to specify this.. but if needed, mentioned at Sorters.cs</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <returns>List<FileExtension></returns>
        /// </summary>
        [RESTMethod(ID = "69da4524-e551-9570-f463-d468f033fb04", Method = HTTPMethod.GET, URITemplate = "/fileextension/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true)]
        List<FileExtension> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get FileExtension count.
        /// This function returns the number of FileExtensions that match filter.
        /// <param name="filter">Filter values</param>
        /// <returns>Integer</returns>
        /// </summary>
        [RESTMethod(ID = "05f6c207-b746-a874-6b3c-0e2cd4f51752", Method = HTTPMethod.GET, URITemplate = "/fileextension/count?filter={filter}", Public = true)]
        int GetCount(string filter = null);

        /// <summary>
        /// Post one item.
        /// This function returns one item (FileExtension).
        /// <param name="item">FileExtension</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <exception cref="ResourceAlreadyExistsException&lt;FileExtension&gt;">Error code 100000. FileExtension already exists</exception>  
        /// <exception cref="BadRequestException">Error code 231001. SourceOp must be defined</exception>  
        /// <exception cref="BadRequestException">Error code 231002. Actual FileExtension resource cannot be null</exception>  
        /// <exception cref="BadRequestException">Error code 231003. File type field \"left quote\"{0}\"right quote\" value not valid: \"left quote\"{1}\"right quote\"</exception>  
        /// <returns>FileExtension</returns>
        /// </summary>
        [RESTMethod(ID = "cd73c8df-1673-4498-d9cf-3a3bc7f360ab", Method = HTTPMethod.POST, BodyParameter = "item", URITemplate = "/fileextension?privileges={appendPrivileges}", Public = true)]
        FileExtension Add(FileExtension item, bool appendPrivileges = false);

        /// <summary>
        /// Post multiple resources.
        /// This function creates FileExtension resources in the order received from the input collection.
        /// <param name="items">FileExtensions</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <exception cref="ResourceAlreadyExistsException&lt;FileExtension&gt;">Error code 100000. FileExtension already exists</exception>  
        /// <exception cref="BadRequestException">Error code 231001. SourceOp must be defined</exception>  
        /// <exception cref="BadRequestException">Error code 231002. Actual FileExtension resource cannot be null</exception>  
        /// <exception cref="BadRequestException">Error code 231003. File type field \"left quote\"{0}\"right quote\" value not valid: \"left quote\"{1}\"right quote\"</exception>  
        /// <returns>List<FileExtension></returns>
        /// </summary>
        [RESTMethod(ID = "165b7da5-235c-35e2-30c4-8d3019a5ec6b", Method = HTTPMethod.POST, BodyParameter = "items", URITemplate = "/fileextension/many?privileges={appendPrivileges}", Public = true)]
        List<FileExtension> AddMany(List<FileExtension> items, bool appendPrivileges = false);

        /// <summary>
        /// Check if current user has ownership privilege on resource.
        /// This function checks if current user, has create privilege on resource.
        /// <param name="item">FileExtension</param>
        /// <returns>bool</returns>
        /// </summary>
        [RESTMethod(ID = "353bfd81-55a9-ae5d-2519-8e5eebac4322", Method = HTTPMethod.POST, BodyParameter = "item", URITemplate = "/fileextension/previewcreateprivilege", Public = true)]
        bool PreviewCreatePrivilege(FileExtension item);

        /// <summary>
        /// Check privileges on resource.
        /// This function checks if current user, can perform the privileges for the given resource.
        /// <param name="item">FileExtension</param>
        /// <param name="privilegesFilter">Filter privileges.</param>
        /// <returns>List<ResourcePrivilege></returns>
        /// </summary>
        [RESTMethod(ID = "c22cc7dd-3380-99ae-c53f-551adb1a5f91", Method = HTTPMethod.POST, BodyParameter = "item", URITemplate = "/fileextension/previewprivileges?privilegesFilter={privilegesFilter}", Public = true)]
        List<string> PreviewPrivileges(FileExtension item, long privilegesFilter = 4294967295L);

        /// <summary>
        /// Delete one item.
        /// This function deletes the resource.        
        /// <param name="id">FileExtension identifier</param>
        /// <exception cref="ResourceNotFoundException&lt;FileExtension&gt;">Error code 100001. FileExtension not found</exception>  
        /// <exception cref="ResourceAccessDeniedException" >Error code 100003. Failed to authorize write access to FileExtension</exception>  
        /// </summary>
        [RESTMethod(ID = "9d72550e-ebb2-06b8-665f-65e61dd3df6d", Method = HTTPMethod.DELETE, URITemplate = "/fileextension/{id}", Public = true)]
		void Delete(Guid id);

	}
}
