using System;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Crud operations available for type ExternalProgramTaskOperational
    /// </summary>
    public interface IExternalProgramTaskOperational_CrudResource
    {
        /// <summary>
        /// Get item
        /// </summary>
        /// <param name="id">Item id</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>ExternalProgramTaskOperational</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/externalprogramtaskoperational/{id}?privileges={appendPrivileges}", Public = true, 
            ID = "559d9a00-7d67-87ca-42a3-a2fe0cd2c1c9")]
        ExternalProgramTaskOperational Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Get all items
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <param name="orderBy">Order by expression</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>ExternalProgramTaskOperational</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/externalprogramtaskoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true,
            ID = "1c9c429f-8ac0-45eb-86cd-72bcb8b6165f")]
        List<ExternalProgramTaskOperational> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get all items
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <param name="orderBy">Order by expression</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>ExternalProgramTaskOperational</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/externalprogramtaskoperational/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true,
            ID = "771d9fe8-9256-c6ae-af91-402fc2c2779d")]
        List<ExternalProgramTaskOperational> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get count
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <returns>int</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/externalprogramtaskoperational/count?filter={filter}", Public = true,
            ID = "517ca09a-b41a-c7d0-e229-ab95710ce19c")]
        int GetCount(string filter = null);
            
        /// <summary>
        /// Add a new item
        /// </summary>
        /// <param name="item">ExternalProgramTaskOperational</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>New ExternalProgramTaskOperational</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/externalprogramtaskoperational?privileges={appendPrivileges}", BodyParameter = "item", Public = true,
            ID = "1c695f09-201b-104f-f8dd-2352d0d8e857")]
        ExternalProgramTaskOperational Add(ExternalProgramTaskOperational item, bool appendPrivileges = false);

        /// <summary>
        /// Add multiple items
        /// </summary>
        /// <param name="items">Items</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>New ExternalProgramTaskOperational objects</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/externalprogramtaskoperational/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true,
            ID = "cb4637c5-9961-da0b-f16e-e268f6608801")]
        List<ExternalProgramTaskOperational> AddMany(List<ExternalProgramTaskOperational> items, bool appendPrivileges = false);

        /// <summary>
        /// Preview create privilege
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns>bool</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/externalprogramtaskoperational/previewcreateprivilege", BodyParameter = "item", Public = true,
            ID = "1453a22f-81fa-45f3-25b6-186e7774cd5b")]
        bool PreviewCreatePrivilege(ExternalProgramTaskOperational item);

        /// <summary>
        /// Preview privileges
        /// </summary>
        /// <param name="item">The item</param>
        /// <param name="privilegesFilter">Privileges filter</param>
        /// <returns>List of privileges</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/externalprogramtaskoperational/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true,
            ID = "277fd751-9622-ffbc-7cc8-4703e14b99ea")]
        List<string> PreviewPrivileges(ExternalProgramTaskOperational item, long privilegesFilter = 4294967295);

        /// <summary>
        /// Update an item
        /// </summary>
        /// <param name="item">ExternalProgramTaskOperational</param>
        /// <param name="id">Item id</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>Updated ExternalProgramTaskOperational</returns>
        [RESTMethod(Method = HTTPMethod.PATCH,
            URITemplate = "/externalprogramtaskoperational/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true,
            ID = "60f5dad1-18be-7ffc-15c3-7e5ad189efcc")]
        ExternalProgramTaskOperational Update(ExternalProgramTaskOperational item, Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Delete an item
        /// </summary>
        /// <param name="id">Item id</param>
        [RESTMethod(Method = HTTPMethod.DELETE,
            URITemplate = "/externalprogramtaskoperational/{id}", Public = true,
            ID = "a1c98a11-2ab2-73b2-6ad0-1f6ae7745207")]
        void Delete(Guid id);
    }
}
