using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Contract for StaticContentReference with only read, count and privilege preview. It has no
    /// Add, Update or Delete, so callers cannot create or change these entities through it. Get
    /// uses "/staticcontentreference/{id}" with a Guid id, so the literal "full", "count" and
    /// "previewprivileges" segments cannot clash with it. PreviewPrivileges is a POST that takes
    /// the item in the body. Its filter defaults to 0xFFFFFFFF (all low 32 bits), so any privilege
    /// bit above bit 31 must be requested explicitly.
    /// </summary>
    public interface IStaticContentReference_CrudResource
    {
        /// <summary>
        /// Gets a single <see cref="StaticContentReference"/> entity.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="appendPrivileges">
        /// Return a preview of the privileges for the user on the entity. Default is false.
        /// </param>
        /// <returns>
        /// If the <paramref name="id"/> is valid, a StaticContentReference is returned, otherwise an exception will be thrown.
        /// </returns>
        [RESTMethod(URITemplate = "/staticcontentreference/{id}?privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "d82745eb-9d05-b656-7503-e18353b5b492")]
        StaticContentReference Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Gets a collection of <see cref="StaticContentReference"/> entries.
        /// </summary>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        /// <param name="orderBy">
        /// Property to sort the results by. Defaults to undefined order in case this parameter is omitted.
        /// </param>
        /// <param name="appendPrivileges">
        /// Return a preview of the privileges for user in each entity. Default is false.
        /// </param>
        /// <returns>
        /// Returns a collection of entries with description and id including a rel-self URL.
        /// </returns>
        [RESTMethod(URITemplate = "/staticcontentreference?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "3ce241ff-aa90-120f-6f5c-be71d763dd73")]
        List<StaticContentReference> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a collection of <see cref="StaticContentReference"/> entries.
        /// All relations and properties are included but not the references to further objects.
        /// </summary>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        /// <param name="orderBy">
        /// Property to sort the results by. Defaults to undefined order in case this parameter is omitted.
        /// </param>
        /// <param name="appendPrivileges">
        /// Return a preview of the privileges for user in each entity. Default is false.
        /// </param>
        /// <returns>
        /// Returns a collection of entries including all relations and properties including a rel-self URL
        /// References to linked content must be fetched from their specific endpoints.
        /// </returns>
        [RESTMethod(URITemplate = "/staticcontentreference/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "122cef06-076e-6f5d-fe8e-0d8c4b148897")]
        List<StaticContentReference> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a count of the number of <see cref="StaticContentReference"/> entities related to the calling user and filter criteria.
        /// </summary>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        /// <returns>
        /// Returns the count of static content references related to the user
        /// </returns>
        [RESTMethod(URITemplate = "/staticcontentreference/count?filter={filter}", Method = HTTPMethod.GET, Public = true, ID = "c9efa794-ffc6-fc56-b7f1-1e6a8b374a1d")]
        int GetCount(string filter = null);

        /// <summary>
        /// Gets back a preview of what the calling user is allowed to do on a specific <see cref="StaticContentReference"/>
        /// </summary>
        /// <param name="item">
        /// The StaticContentReference to preview.
        /// </param>
        /// <param name="privilegesFilter">
        /// Bitmask filter describing a specific privilege to preview. Combine multiple privilege bits to require multiple rights or just filter by one specific privilege by using CanRead to return privileges a user could use allowing him/her to read the entity
        /// </param>
        /// <returns>
        /// A list of human readable privileges, for example "read", "create", "update" or "delete". If filter privilegesFilter is specified only privileges that match this filter will be returned
        /// </returns>
        [RESTMethod(URITemplate = "/staticcontentreference/previewprivileges?privilegesFilter={privilegesFilter}", Method = HTTPMethod.POST, BodyParameter = "item", Public = true, ID = "ab7c3cd7-d34e-3c7e-9e31-133935bb04ed")]
        List<string> PreviewPrivileges(StaticContentReference item, long privilegesFilter = 0xFFFFFFFF);
    }
}
