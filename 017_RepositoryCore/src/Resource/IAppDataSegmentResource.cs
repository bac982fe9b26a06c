/*
 * Declares non-public routes that add, update and delete an AppDataSegment. The templates start at
 * '?' or '/{id}' and carry no resource segment, unlike the other contracts in this namespace.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using Garvovex.Sense.Communication;
    using System;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Repository;

    public interface IAppDataSegmentResource {
        /// <summary>
        /// The item arrives in the body, and the privileges query key feeds appendPrivileges.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "?privileges={appendPrivileges}", BodyParameter = "item", Public = false, ID = "df598fb9-e731-49ae-93d4-6517c0df1afc")]
        global::Repository.Domain.Model.AppDataSegment Add(
            global::Repository.Domain.Model.AppDataSegment item, 
            bool appendPrivileges = false);
        /// <summary>
        /// CanPartialUpdate is set only on this route; the body item is paired with the id taken
        /// from the path.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = false, ID = "ca915b81-ccb0-46e9-9016-e1c0977e4d15")]
        global::Repository.Domain.Model.AppDataSegment Update(
            global::Repository.Domain.Model.AppDataSegment item, 
            System.Guid id, 
            bool appendPrivileges = false);
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/{id}", Public = false, ID = "d65a95f2-c104-462d-b801-13e49c0a2375")]
        void Delete(
            System.Guid id);
    }
}
