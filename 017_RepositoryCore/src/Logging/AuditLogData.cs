using System;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;

namespace Repository.Core.Logging
{
    /// <summary>
    /// The audit log data: action, the acting user's directory and id, and the resource id, in that
    /// column order.
    /// </summary>
    public class AuditLogData : LogData
    {
        public enum UserAction
        {
            Add,
            Update,
            Delete,
            Export
        }

        #region Log data properties

        /// <remarks>Adjust columns order to correspond with the audit log configuration</remarks>

        private const string USER_ACTION = "Action";
        /// <summary>
        /// The order in _additionalAuditColumns below sets the column order, so it has to follow
        /// the audit log configuration.
        /// </summary>
        private const string ACTIVE_USER_DIRECTORY = "ActiveUserDirectory";
        private const string ACTIVE_USER_ID = "ActiveUserId";
        private const string RESOURCE_ID = "ResourceId";

        private static readonly string[] _additionalAuditColumns = { USER_ACTION, ACTIVE_USER_DIRECTORY, ACTIVE_USER_ID, RESOURCE_ID };

        #endregion

        /// <summary>
        /// CallContext constructor that sets ActiveUserDirectory, ActiveUserId
        /// and ProxySession. Action and ResourceId will be empty.
        /// </summary>
        /// <param name="callContext"></param>
        public AuditLogData(ICallContext callContext)
            : this(callContext?.UserDirectory, callContext?.UserId, callContext?.ProxySession)
        {
        }

        /// <summary>
        /// The context may be null; the user and session columns then become null, while Action and
        /// ResourceId are still set.
        /// </summary>
        public AuditLogData(UserAction userAction, ICallContext callContext, Guid resourceId)
            : this(callContext?.UserDirectory, callContext?.UserId, callContext?.ProxySession)
        {
            // Writes the enum name, for example "Export"; a value outside the enum gives null.
            this[USER_ACTION] = Enum.GetName(typeof(UserAction), userAction);
            // An empty Guid is written as all zeros, unlike LicenseLogData, which writes it as an
            // empty string.
            this[RESOURCE_ID] = resourceId.ToString();
        }

        /// <summary>
        /// Creates new data with the audit log columns. Note that only
        /// ActiveUserDirectory and ActiveUserId columns are set
        /// </summary>
        public AuditLogData(string userDir, string userId, string proxySessionId = null) :
            base(proxySessionId, _additionalAuditColumns)
        {
            this[ACTIVE_USER_DIRECTORY] = userDir;
            this[ACTIVE_USER_ID] = userId;
        }

        /// <summary>
        /// Default ctor for backwards compatibility purpose. Prefer use one
        /// with CallContext
        /// </summary>
        public AuditLogData() : base(columns : _additionalAuditColumns)
        {
        }
    }
}
