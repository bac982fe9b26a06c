using System;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Crud operations available for type ExternalProgramTask
    /// </summary>
    public interface IExternalProgramTask_CrudResource
    {
        /// <summary>
        /// Get item
        /// </summary>
        /// <param name="id">Item id</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>ExternalProgramTask</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/externalprogramtask/{id}?privileges={appendPrivileges}", Public = true, 
            ID = "7a7d750f-78dd-512c-30dd-9c52dd5229aa")]
        ExternalProgramTask Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Get all items
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <param name="orderBy">Order by expression</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>ExternalProgramTask</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/externalprogramtask?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true,
            ID = "f024acf4-7d01-bb73-b6dd-1cfe0d6608ff")]
        List<ExternalProgramTask> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get all items
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <param name="orderBy">Order by expression</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>ExternalProgramTask</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/externalprogramtask/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true,
            ID = "63db9a64-de3f-3161-123e-026fda717252")]
        List<ExternalProgramTask> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get count
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <returns>int</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/externalprogramtask/count?filter={filter}", Public = true,
            ID = "e95e8ed5-7c80-b522-bc45-0dd2acab3c82")]
        int GetCount(string filter = null);
            
        /// <summary>
        /// Add a new item
        /// </summary>
        /// <param name="item">ExternalProgramTask</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>New ExternalProgramTask</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/externalprogramtask?privileges={appendPrivileges}", BodyParameter = "item", Public = true,
            ID = "bbf7d591-0160-2879-756c-126507d2b364")]
        ExternalProgramTask Add(ExternalProgramTask item, bool appendPrivileges = false);

        /// <summary>
        /// Add multiple items
        /// </summary>
        /// <param name="items">Items</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>New ExternalProgramTask objects</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/externalprogramtask/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true,
            ID = "4fe0030a-de53-792d-3d86-847280cdcd27")]
        List<ExternalProgramTask> AddMany(List<ExternalProgramTask> items, bool appendPrivileges = false);

        /// <summary>
        /// Preview create privilege
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns>bool</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/externalprogramtask/previewcreateprivilege", BodyParameter = "item", Public = true,
            ID = "eb99289f-77a8-d8e2-1904-5ce959378e23")]
        bool PreviewCreatePrivilege(ExternalProgramTask item);

        /// <summary>
        /// Preview privileges
        /// </summary>
        /// <param name="item">The item</param>
        /// <param name="privilegesFilter">Privileges filter</param>
        /// <returns>List of privileges</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/externalprogramtask/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true,
            ID = "9f333e16-2db4-aad3-703d-131bbd10c79c")]
        List<string> PreviewPrivileges(ExternalProgramTask item, long privilegesFilter = 4294967295);

        /// <summary>
        /// Update an item
        /// </summary>
        /// <param name="item">ExternalProgramTask</param>
        /// <param name="id">Item id</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>Updated ExternalProgramTask</returns>
        [RESTMethod(Method = HTTPMethod.PATCH,
            URITemplate = "/externalprogramtask/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true,
            ID = "e37b920e-c887-f6ea-457e-9a0da19866e0")]
        ExternalProgramTask Update(ExternalProgramTask item, Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Delete an item
        /// </summary>
        /// <param name="id">Item id</param>
        [RESTMethod(Method = HTTPMethod.DELETE,
            URITemplate = "/externalprogramtask/{id}", Public = true,
            ID = "49dd9ecc-8e30-2ce1-219b-53ba799578ac")]
        void Delete(Guid id);
    }
}
