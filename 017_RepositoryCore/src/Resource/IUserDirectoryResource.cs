using Garvovex.Sense.Common.Communication.REST.Server;
using System;
using System.Collections.Generic;
using Repository.Domain.Model;
using Repository.Domain.Exceptions;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Resource used to interact with repository.
    /// </summary>
    public interface IUserDirectoryResource
    {
        /// <summary>
        /// Get a collection of the user directory connector types...
        /// </summary>
        /// <returns>Collection of the user directory connector types.</returns>
        [RESTMethod(
            Method = HTTPMethod.GET,
            Public = true,
            URITemplate = "",
            ID = "a1382a09-1a33-4319-9d5e-3843bbd4b5a1")]
        Dictionary<string, object> GetDefaultSettingsPerUdc();
        
        /// <summary>
        /// Refreshed the User Directory Connector Types available.
        /// </summary>
        /// <returns>The refreshed collection</returns>
        [RESTMethod(
            Method = HTTPMethod.POST,
            Public = true,
            URITemplate = "/refreshudctypes",
            ID = "9fcb599c-64e5-4bee-9893-ab8543b01da9")]
        Dictionary<string, object> RefreshUserDirectoryConnectorTypes();
        
        /// <summary>
        /// Synchronizes users in requested user directories.
        /// </summary>
        /// <param name="userDirectoryIds">A collection of user directories to let UDC's handle</param>
        [RESTMethod(
            Method = HTTPMethod.POST,
            BodyParameter = "userDirectoryIds",
            Public = true,
            URITemplate = "/syncuserdirectories",
            ID = "3d6b51d2-15f9-4e3d-a8e7-c41ca99936f9")]
        void SyncUsers(Guid[] userDirectoryIds);
        
        /// <summary>
        /// Deletes user directory and users belonging to it
        /// </summary>
        /// <param name="userDirectoryId">Id of the user directory to delete</param>
        [RESTMethod(
            Method = HTTPMethod.DELETE,
            Public = true,
            URITemplate = "/deleteudandusers?userDirectoryId={userDirectoryId}",
            ID = "ac80a2f1-5328-457e-bc96-8714e59eaed2")]
        void DeleteUserDirectoryAndUsers(Guid userDirectoryId);
        
    }
}
