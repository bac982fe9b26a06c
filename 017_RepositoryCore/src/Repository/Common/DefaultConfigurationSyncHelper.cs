namespace Repository.Core.Repository.Common
{
    using System;
    using System.Collections.Generic;
    using Garvovex.Sense.Logging;
    using global::Repository.Core.Logging;
    using global::Repository.Core.Security.UserManagement;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Model.Interfaces;

    /// <summary>
    /// Ends a server node registration: records the entities it wrote (licence rule, service accounts). The filter
    /// chooses the default configuration objects to sync; this model stores none (no table), so none is taken.
    /// </summary>
    internal class DefaultConfigurationSyncHelper
    {
        private readonly IUserContext _userContext;
        private readonly IQSLog _systemLog;

        public DefaultConfigurationSyncHelper(IUserContext userContext, ISecurityAwareRepository repository, IQSLog systemLog)
        {
            _userContext = userContext;
            _systemLog = systemLog;
        }

        public void SyncConfigurationObjects(IEnumerable<IRepositoryObject> changes, Func<DefaultConfigurationObject, bool> filter)
        {
            foreach (var change in changes)
            {
                _systemLog.InfoFormat(new QrsLogData(_userContext), "Registration wrote {0} {1}", change.GetType().Name, change.ID);
            }
        }
    }
}
