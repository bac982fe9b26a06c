/*
 * Defines the extra log columns for license events: access type id, access type name, operation,
 * user name and user id. The parameterless constructor only declares the columns, which is the
 * form the facility mapping registers as a template. The full constructor fills the columns from
 * one license event and leaves the user columns unset when no user is given.
 */
using System;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;

namespace Repository.Core.Logging
{
    public class LicenseLogData : LogData
    {
        /// <summary>
        /// Recognized OperationType variants
        /// </summary>
        public enum OperationType
        {
            Add,
            Update,
            Delete,
            UsageGranted,
            UsageDenied,
            Available,
            Timedout,
            Unquarantined,
            Quarantined
        }

        /// <summary>
        /// Array order sets the order of the extra columns. The names are const values declared
        /// below, so they already exist when this static array is built, even though the array
        /// comes first.
        /// </summary>
        private static readonly string[] _columns = { ACCESS_TYPE_ID, ACCESS_TYPE, OPERATION, USER_NAME, USER_ID };

        #region Log data properties

        private const string ACCESS_TYPE_ID = "AccessTypeId";
        private const string ACCESS_TYPE = "AccessType";
        private const string OPERATION = "Operation";
        private const string USER_NAME = "UserName";
        private const string USER_ID = "UserId";

        #endregion

        public LicenseLogData()
            : base(columns: _columns)
        {
        }

        public LicenseLogData(Guid accessTypeId, AccessTypeEnum accessType, OperationType operation, User user, string proxySessionId = null)
            : base(proxySessionId, _columns)
        {
            // Guid.Empty gives an empty column instead of its formatted text, so only a real id
            // shows up.
            this[ACCESS_TYPE_ID] = accessTypeId != Guid.Empty ? accessTypeId.ToString() : string.Empty;
            this[ACCESS_TYPE] = this.GetAccessTypeName(accessType);
            this[OPERATION] = operation.ToString();

            // With a null user, both user columns stay unset rather than holding placeholder text.
            if (user != null)
            {
                this[USER_ID] = user.ID.ToString();
                // An anonymous user is logged under a fixed marker in place of a user name, but
                // the user ID column is still written.
                this[USER_NAME] = user.IsAnonymous() ? "ANONYMOUS" : user.UserName();
            }
        }

        private string GetAccessTypeName(AccessTypeEnum accessType)
        {
            // Maps known access types to display names. Undefined gives an empty column, and any
            // value not listed falls back to its enum name, so a new enum member still logs
            // something.
            switch (accessType)
            {
                case AccessTypeEnum.Undefined:
                    return string.Empty;
                case AccessTypeEnum.UserAccessType:
                    return "UserAccess";
                case AccessTypeEnum.LoginAccessType:
                    return "LoginAccess";
                case AccessTypeEnum.analyzer:
                    return "AnalyzerAccess";
                case AccessTypeEnum.login_pro:
                    return "ProfessionalAccess";
                case AccessTypeEnum.analyzer_time:
                    return "AnalyzerTimeAccess";
                default:
                    return accessType.ToString();
            }
        }
    }
}
