using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Domain.Model;

namespace Repository.Core.Users
{
    /// <summary>
    /// The user synchronization engine as the repository's resources use it: syncing directories
    /// and users, deleting a directory with its users, and the connector types with their default
    /// settings. Implemented by the user sync engine (Repository.Users).
    /// </summary>
    public interface IUserHandler
    {
        /// <summary>Starts the engine's worker thread (Core and the node's user sync role).</summary>
        void Start();

        void Stop();

        void SyncUserDirectories(params Guid[] userDirectoryIds);

        void SyncUserDirectory(string udcName, params string[] usersToFilterOn);

        void DeleteUserDirectoryAndUsers(ICallContext callContext, Guid userDirectoryId);

        IDictionary<string, Tuple<Type, IList<UdcSetting>, IUserDirectoryConnector>> GetDataPerUdcType();

        void RefreshUserDirectoryConnectorTypes();

        IList<UserDirectorySettings> ConvertSettingsFromExternal(IList<UdcSetting> settings);
    }
}
