using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ISharedContent_CrudResource
    {
        /// <summary>
        /// Gets a single <see cref="SharedContent"/> entity.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="appendPrivileges">
        /// Return a preview of the privileges for the user on the entity. Default is false.
        /// </param>
        /// <returns>
        /// If the <paramref name="id"/> is valid, a SharedContent is returned, otherwise an exception will be thrown.
        /// </returns>
        [RESTMethod(URITemplate = "/sharedcontent/{id}?privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "8dac3c02-d0d5-3471-0769-f2406cc74c14")]
        SharedContent Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Gets a collection of <see cref="SharedContent"/> entries.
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
        [RESTMethod(URITemplate = "/sharedcontent?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "a5f6c19b-c478-7542-89d0-dc47bc046197")]
        List<SharedContent> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a collection of <see cref="SharedContent"/> entries.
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
        [RESTMethod(URITemplate = "/sharedcontent/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "7779cda3-3c51-8ac1-f03d-9b94e2d984f4")]
        List<SharedContent> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a count of the number of <see cref="SharedContent"/> entities related to the calling user and filter criteria.
        /// </summary>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        /// <returns>
        /// Returns the count of SharedContents related to the user
        /// </returns>
        [RESTMethod(URITemplate = "/sharedcontent/count?filter={filter}", Method = HTTPMethod.GET, Public = true, ID = "455a6049-6b1b-c82b-0eb3-7baf3b6289a5")]
        int GetCount(string filter = null);

        /// <summary>
        /// Creates a new <see cref="SharedContent"/>.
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
        [RESTMethod(URITemplate = "/sharedcontent?privileges={appendPrivileges}", Method = HTTPMethod.POST, BodyParameter = "item", Public = true, ID = "ba52bbd6-50c1-48f2-5441-0b101fa9f508")]
        SharedContent Add(SharedContent item, bool appendPrivileges = false);

        /// <summary>
        /// Similar to Add, but creates many <see cref="SharedContent"/> instances.
        /// </summary>
        /// <param name="items">
        /// A collection of SharedContents to create.
        /// </param>
        /// <param name="appendPrivileges">
        /// Return a preview of the privileges for the user and entity. Default is false.
        /// </param>
        /// <returns>
        /// Returns a collection of created objects, including a rel-self URL used for fetching the objects
        /// </returns>
        [RESTMethod(URITemplate = "/sharedcontent/many?privileges={appendPrivileges}", Method = HTTPMethod.POST, BodyParameter = "items", Public = true, ID = "13cd8144-3122-a581-6523-d79d1b9d67f6")]
        List<SharedContent> AddMany(List<SharedContent> items, bool appendPrivileges = false);

        /// <summary>
        /// A preview of whether the calling user could create an instance of the <see cref="SharedContent"/>.
        /// </summary>
        /// <param name="item">
        /// The SharedContent to preview.
        /// </param>
        /// <returns>
        /// True, if the user is in a state that allows creation of SharedContent
        /// </returns>
        [RESTMethod(URITemplate = "/sharedcontent/previewcreateprivilege", Method = HTTPMethod.POST, BodyParameter = "item", Public = true, ID = "ff896d55-2559-2baa-7f30-1d06b3261cc9")]
        bool PreviewCreatePrivilege(SharedContent item);

        /// <summary>
        /// Gets back a preview of what the calling user is allowed to do on a specific <see cref="SharedContent"/>
        /// </summary>
        /// <param name="item">
        /// The SharedContent to preview.
        /// </param>
        /// <param name="privilegesFilter">
        /// Bitmask filter describing a specific privilege to preview. Combine multiple privilege bits to require multiple rights or just filter by one specific privilege by using CanRead to return privileges a user could use allowing him/her to read the entity
        /// </param>
        /// <returns>
        /// A list of human readable privileges, for example "read", "create", "update" or "delete". If filter privilegesFilter is specified only privileges that match this filter will be returned
        /// </returns>
        [RESTMethod(URITemplate = "/sharedcontent/previewprivileges?privilegesFilter={privilegesFilter}", Method = HTTPMethod.POST, BodyParameter = "item", Public = true, ID = "a7adbdae-d4aa-f420-e53d-fbd5e9f0db9e")]
        List<string> PreviewPrivileges(SharedContent item, long privilegesFilter = 0xFFFFFFFF);

        /// <summary>
        /// Updates an existing <see cref="SharedContent"/>.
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
        [RESTMethod(URITemplate = "/sharedcontent/{id}?privileges={appendPrivileges}", Method = HTTPMethod.PUT, BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "2feec937-1fd3-315d-fd1f-d42c3aaae2c7")]
        SharedContent Update(SharedContent item, System.Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Deletes an existing <see cref="SharedContent"/>.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        [RESTMethod(URITemplate = "/sharedcontent/{id}", Method = HTTPMethod.DELETE, Public = true, ID = "365f75ff-dc42-d362-3b61-7d1278f442bc")]
        void Delete(Guid id);
    }
}
