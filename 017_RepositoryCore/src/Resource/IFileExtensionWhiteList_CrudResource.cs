using System;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Crud operations available for type FileExtensionWhiteList
    /// </summary>
    public interface IFileExtensionWhiteList_CrudResource
    {
        /// <summary>
        /// Get item
        /// </summary>
        /// <param name="id">Item id</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>FileExtensionWhiteList</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/fileextensionwhitelist/{id}?privileges={appendPrivileges}", Public = true, 
            ID = "1991ca01-e641-7fb6-3b5d-254ea16906cc")]
        FileExtensionWhiteList Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Get all items
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <param name="orderBy">Order by expression</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>FileExtensionWhiteList</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/fileextensionwhitelist?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true,
            ID = "12908ab3-2652-c9ba-ddd3-87326afce8e3")]
        List<FileExtensionWhiteList> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get all items
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <param name="orderBy">Order by expression</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>FileExtensionWhiteList</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/fileextensionwhitelist/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true,
            ID = "b7ac5282-91a1-e37d-cb5b-144fcad6efb3")]
        List<FileExtensionWhiteList> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get count
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <returns>int</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/fileextensionwhitelist/count?filter={filter}", Public = true,
            ID = "dfb40095-4580-52cd-20aa-fd99bdb4b935")]
        int GetCount(string filter = null);
            
        /// <summary>
        /// Preview privileges
        /// </summary>
        /// <param name="item">The item</param>
        /// <param name="privilegesFilter">Privileges filter</param>
        /// <returns>List of privileges</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/fileextensionwhitelist/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true,
            ID = "e3e3bffb-daa5-7cc0-a705-9a7e638d8599")]
        List<string> PreviewPrivileges(FileExtensionWhiteList item, long privilegesFilter = 4294967295);

        /// <summary>
        /// Update an item
        /// </summary>
        /// <param name="item">FileExtensionWhiteList</param>
        /// <param name="id">Item id</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>Updated FileExtensionWhiteList</returns>
        [RESTMethod(Method = HTTPMethod.PATCH,
            URITemplate = "/fileextensionwhitelist/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true,
            ID = "06d31014-f0f5-03b1-3b83-d4097f4491e9")]
        FileExtensionWhiteList Update(FileExtensionWhiteList item, Guid id, bool appendPrivileges = false);
    }
}
