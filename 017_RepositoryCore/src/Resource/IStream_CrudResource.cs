using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Full CRUD contract for Stream. Its layout mirrors the SharedContent contract: Get, Update
    /// and Delete share "/stream/{id}" and differ by method, and GetAllAsCondensed and Add share
    /// "/stream". Because id is a Guid, "full", "count", "many" and the preview segments cannot be
    /// taken as ids. Update is a partial update, so properties left out of the body stay unchanged.
    /// PreviewPrivileges defaults to 0xFFFFFFFF, covering only the low 32 bits of the long.
    /// GetCount returns an int, and an omitted filter counts all streams related to the caller.
    /// </summary>
    public interface IStream_CrudResource
    {
        /// <summary>
        /// Gets a single <see cref="Stream"/> entity.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="appendPrivileges">
        /// Return a preview of the privileges for the user on the entity. Default is false.
        /// </param>
        /// <returns>
        /// If the <paramref name="id"/> is valid, a Stream is returned, otherwise an exception will be thrown.
        /// </returns>
        [RESTMethod(URITemplate = "/stream/{id}?privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "5429f0db-1e35-5eda-47c3-569eb5bbfc02")]
        Stream Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Gets a collection of <see cref="Stream"/> entries.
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
        [RESTMethod(URITemplate = "/stream?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "b7b9ae88-82b7-07d6-1475-97e5b53a3c88")]
        List<Stream> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a collection of <see cref="Stream"/> entries.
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
        [RESTMethod(URITemplate = "/stream/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "c85f56ed-cc0d-0bd7-6deb-7a44a692d72a")]
        List<Stream> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a count of the number of <see cref="Stream"/> entities related to the calling user and filter criteria.
        /// </summary>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        /// <returns>
        /// Returns the count of streams related to the user
        /// </returns>
        [RESTMethod(URITemplate = "/stream/count?filter={filter}", Method = HTTPMethod.GET, Public = true, ID = "37b41a4a-ed3a-70a6-0aca-a435471a3cf6")]
        int GetCount(string filter = null);

        /// <summary>
        /// Creates a new <see cref="Stream"/>.
        /// </summary>
        /// <param name="item">
        /// The object to create.
        /// </param>
        /// <param name="appendPrivileges">
        /// Return a preview of the privileges for the user and entity. Default is false.
        /// </param>
        /// <returns>
        /// Returns the created object, including a rel-self URL used for fetching the object
        /// </returns>
        [RESTMethod(URITemplate = "/stream?privileges={appendPrivileges}", Method = HTTPMethod.POST, BodyParameter = "item", Public = true, ID = "88153491-4319-979d-4498-8dcb08bf4630")]
        Stream Add(Stream item, bool appendPrivileges = false);

        /// <summary>
        /// Similar to Add, but creates many <see cref="Stream"/> instances.
        /// </summary>
        /// <param name="items">
        /// A collection of Streams to create.
        /// </param>
        /// <param name="appendPrivileges">
        /// Return a preview of the privileges for the user and entity. Default is false.
        /// </param>
        /// <returns>
        /// Returns a collection of created objects, including a rel-self URL used for fetching the objects
        /// </returns>
        [RESTMethod(URITemplate = "/stream/many?privileges={appendPrivileges}", Method = HTTPMethod.POST, BodyParameter = "items", Public = true, ID = "04d9f136-b436-c91b-fe74-73541eb2da43")]
        List<Stream> AddMany(List<Stream> items, bool appendPrivileges = false);

        /// <summary>
        /// A preview of whether the calling user could create an instance of the <see cref="Stream"/>.
        /// </summary>
        /// <param name="item">
        /// The Stream to preview.
        /// </param>
        /// <returns>
        /// True, if the user is in a state that allows creation of Stream
        /// </returns>
        [RESTMethod(URITemplate = "/stream/previewcreateprivilege", Method = HTTPMethod.POST, BodyParameter = "item", Public = true, ID = "0a765057-8378-e1c7-6038-e5768529b1ca")]
        bool PreviewCreatePrivilege(Stream item);

        /// <summary>
        /// Gets back a preview of what the calling user is allowed to do on a specific <see cref="Stream"/>
        /// </summary>
        /// <param name="item">
        /// The Stream to preview.
        /// </param>
        /// <param name="privilegesFilter">
        /// Bitmask filter describing a specific privilege to preview. Combine multiple privilege bits to require multiple rights or just filter by one specific privilege by using CanRead to return privileges a user could use allowing him/her to read the entity
        /// </param>
        /// <returns>
        /// A list of human readable privileges, for example "read", "create", "update" or "delete". If filter privilegesFilter is specified only privileges that match this filter will be returned
        /// </returns>
        [RESTMethod(URITemplate = "/stream/previewprivileges?privilegesFilter={privilegesFilter}", Method = HTTPMethod.POST, BodyParameter = "item", Public = true, ID = "87f93662-6076-e117-89ef-4f47c7d1a347")]
        List<string> PreviewPrivileges(Stream item, long privilegesFilter = 0xFFFFFFFF);

        /// <summary>
        /// Updates an existing <see cref="Stream"/>.
        /// </summary>
        /// <param name="item">
        /// The new version of the object refering to the object. Properties not written to are left intact on the object.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="appendPrivileges">
        /// Return a preview of the privileges for the user and entity. Default is false.
        /// </param>
        /// <returns>
        /// Returns the updated object, including a rel-self URL used for fetching the object.
        /// </returns>
        [RESTMethod(URITemplate = "/stream/{id}?privileges={appendPrivileges}", Method = HTTPMethod.PUT, BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "01624c1d-17f8-9cb2-29d6-5bda6f4a5ede")]
        Stream Update(Stream item, System.Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Deletes an existing <see cref="Stream"/>.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        [RESTMethod(URITemplate = "/stream/{id}", Method = HTTPMethod.DELETE, Public = true, ID = "3520b30d-5250-e98e-23f8-3e8297b87815")]
        void Delete(Guid id);
    }
}
