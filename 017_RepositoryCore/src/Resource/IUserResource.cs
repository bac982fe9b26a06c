using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Resource used to interact with repository.
    /// </summary>
    public interface IUserResource
    {
        /// <summary>
        /// Gets all resources (apps, streams etc.) where
        /// the user has a specified privilege
        /// </summary>
        /// <param name="selectionid">Unique id of selection</param>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="limit">Max number of returned items</param>
        /// <param name="appendprivileges">Append information about user privileges on the resources</param>
        /// <returns>A list of resources</returns>
        [RESTMethod(
            URITemplate = "/ownedresources?userselection={selectionid}&limit={limit}&filter={filter}&privileges={appendprivileges}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "f1257d2a-d277-4d91-a2f2-096ff9d8308a"
        )]
        List<OwnedResource> OwnedResources(Guid selectionid,
                                                                  int limit = -1,
                                                                  string filter = null,
                                                                  bool appendprivileges = false);        

        /// <summary>
        /// Syncs a user on request. Audits the action in the repository under the calling user's id.
        /// </summary>
        /// <param name="userDirectory">The user directory the user belongs to.</param>
        /// <param name="userId">The user id of the user to sync. (Formerly called username.)</param>
        /// <returns>True if success, false otherwise.</returns>
        /// <exception cref="Repository.Domain.Exceptions.BadRequestException">If user not found or UDC can't be created.</exception>
        [RESTMethod(
            URITemplate = "/sync/{userDirectory}/{userId}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "ff811e4a-2dbe-4b2d-9512-6bcb85a86349"
        )]
        bool SyncUser(string userDirectory, string userId);

        /// <summary>
        /// Get Group Membership for user and optional security header
        /// </summary>
        /// <param name="userDirectory">User directory that the user belongs to</param>
        /// <param name="userId">User Id</param>
        /// <param name="securityHeader">The spnego and/or ntlm message in encoded, e.g. Base64</param>
        /// <returns>Collection of group metadata</returns>
        [RESTMethod(
            URITemplate = "/groups?userDirectory={userDirectory}&userid={userId}&securityHeader={securityHeader}",
            Public = false,
            Method = HTTPMethod.GET,
            ID = "a15b1890-1a51-47f5-aac2-0c74bd56a943")
        ]
        List<string> Groups(string userDirectory, string userId, string securityHeader = "");

        /// <summary>
        /// Change the attributes for a user.
        /// Attributes not passed to this end point are considered unchanged.
        /// </summary>
        /// <param name="userDirectory">User directory that the user belongs to</param>
        /// <param name="userId">User id in the User directory</param>
        /// <param name="attributes">New User attribute definitions</param>
        [RESTMethod(
            URITemplate = "/attributes?userDirectory={userDirectory}&userid={userId}",
            BodyParameter = "attributes",
            Public = false,
            Method = HTTPMethod.PUT,
            ID = "3b5d3a4c-e1d6-4ded-8467-e35a92c2d45a")]
        void Attributes(string userDirectory, string userId, UserAttribute[] attributes);
    }
}
