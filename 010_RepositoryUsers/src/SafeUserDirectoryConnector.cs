/*
 * Wraps another user directory connector so that each call to it runs under a timeout and the
 * values it returns are checked before use. Each public member forwards to the wrapped connector
 * through CallWithTimeout. That call waits up to TimeoutMinutesFastOperations minutes, or
 * TimeoutHoursSlowOperations hours for SyncUsers, and turns connector exceptions into backend
 * exceptions. Returned strings then go through ValidateString, which checks them against
 * MaxStringLength, minimum lengths and forbidden characters. A bad directory name or configuration
 * setting throws UserDirectoryConnectorValueException, while in SyncUsers a bad user or attribute
 * is logged and left out instead of failing the whole sync.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Garvovex.Sense.UserDirectoryConnector;
using Garvovex.Sense.UserDirectoryConnector.Exceptions;
using Repository.Domain.Repository;

namespace Repository.Users
{
    public class SafeUserDirectoryConnector : IUserDirectoryConnector
    {
        /// <summary>
        /// Warnings about rejected users and attributes go here; users skipped for a missing
        /// account are logged to _userSyncLog at debug level instead.
        /// </summary>
        private readonly IQSLog _systemLog;
        private readonly IQSLog _userSyncLog;
        private readonly IUserDirectoryConnector _wrappedUdc;

        public int TimeoutMinutesFastOperations { get; }
        public int TimeoutHoursSlowOperations { get; }
        /// <summary>
        /// Upper bound used by ValidateString and UserHasAccount; it is settable, unlike the
        /// timeouts. Setting values are checked against their own per-type limits, not this one.
        /// </summary>
        public int MaxStringLength { get; set; }
        /// <summary>
        /// Falls back to this wrapper's own type when no connector was given.
        /// </summary>
        public Type WrappedUdcType => _wrappedUdc?.GetType() ?? GetType();

        public SafeUserDirectoryConnector(
            IUserDirectoryConnector userDirectoryConnector,
            IQSLogManager logManager,
            int timeoutMinutesFastOperations = 10,
            int timeoutHoursSlowOperations = 3,
            int defaultMaxStringLength = 1023)
        {
            _wrappedUdc = userDirectoryConnector;
            // _declaringType is a static field, so it is already set when this constructor runs.
            _systemLog = logManager.GetLogger(Facility.System, _declaringType);
            _userSyncLog = logManager.GetLogger(Facility.UserMan, _declaringType);
            TimeoutMinutesFastOperations = timeoutMinutesFastOperations;
            TimeoutHoursSlowOperations = timeoutHoursSlowOperations;
            MaxStringLength = defaultMaxStringLength;
        }

        public bool IsOperational => CallWithTimeout(() => _wrappedUdc.IsOperational);

        /// <summary>
        /// The getter throws on a bad name, which CA1065 flags for properties.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string UserDirectoryName
        {
            get
            {
                var name = CallWithTimeout(() => _wrappedUdc.UserDirectoryName);
                if (string.IsNullOrEmpty(name))
                {
                    throw new UserDirectoryConnectorValueException(() => Localization.QRS.repository_user_factories_userdirectoryfactory_name_not_set);
                }

                // Rejects names longer than MaxStringLength or containing a space or backslash;
                // for example "MY DIR" fails on the space.
                ValidateString(name, "UserDirectoryName", 1, ' ', '\\');

                // Uppercased with the invariant culture so the result does not vary by locale.
                return name.ToUpperInvariant();
            }
        }

        public string UserDirectoryTypeLocalizedName
        {
            get { return CallWithTimeout(() => _wrappedUdc.UserDirectoryTypeLocalizedName); }
        }

        public IList<UdcEntity> SyncUsers(params string[] usersToFilterOn)
        {
            // Uses the long, hours-based timeout; the filter array is passed through unchanged.
            var udcUsers = CallWithTimeout(() => _wrappedUdc.SyncUsers(usersToFilterOn), TimeSpan.FromHours(TimeoutHoursSlowOperations));
            // A list of more than one million entries is rejected as a whole rather than filtered.
            if (udcUsers.Count > 1000*1000)
            {
                throw new UserDirectoryConnectorValueException(() => "UdcUsers.Count > 1.000.000");
            }

            var validUdcUsers = new List<UdcEntity>();
            foreach (var udcUser in udcUsers)
            {
                try
                {
                    ValidateString(udcUser.ExternalId, "UdcUser.ExternalId", 1);
                    // Entities with IsUser set need an account of at least one character; others
                    // only need a non-null account. A failing account skips the entity without a
                    // warning, because UserHasAccount logs only at debug level.
                    if (!UserHasAccount(udcUser, udcUser.IsUser ? 1 : 0))
                    {
                        continue;
                    }
                    ValidateString(udcUser.FullName, "UdcUser.FullName");

                    // A set, so attributes that compare equal are kept once.
                    var validAttributes = new HashSet<UdcAttribute>();
                    foreach (var udcAttribute in udcUser.Attributes)
                    {
                        // Each attribute is checked on its own, so a bad attribute drops only
                        // itself and not the user.
                        try
                        {
                            ValidateString(udcAttribute.Type, "UdcAttribute.Type", 1);
                            ValidateString(udcAttribute.Id, "UdcAttribute.Id");
                            ValidateString(udcAttribute.FullName, "UdcAttribute.Value");
                            validAttributes.Add(udcAttribute);
                        }
                        catch (UserDirectoryConnectorValueException ve)
                        {
                            _systemLog.WarnFormat("Invalid attribute {0} for user {1}, skipping: {2}", udcAttribute, DescribeEntity(udcUser), ve);
                        }
                    }
                    // Replaces the attributes on the returned entity object itself, so the caller
                    // sees only the ones that passed.
                    udcUser.Attributes = validAttributes;

                    validUdcUsers.Add(udcUser);
                }
                catch (UserDirectoryConnectorValueException ve)
                {
                    _systemLog.WarnFormat("Invalid user {0}, not importing: {1}", DescribeEntity(udcUser), ve);
                }
            }
            return validUdcUsers;
        }

        private string DescribeEntity(UdcEntity entity)
        {
            // Log label: the account if present, else the external id.
            return entity.Account ?? entity.ExternalId ?? "<blank userid>";
        }

        public IEnumerable<UdcSetting> GetConfiguration()
        {
            // Materialized once so the count check and the loop see the same items.
            IList<UdcSetting> configurations = CallWithTimeout(() => _wrappedUdc.GetConfiguration()).ToList();
            if (configurations.Count > 25)
            {
                throw new UserDirectoryConnectorValueException(() => "UdcSetting.Count > 25");
            }

            foreach (var udcSetting in configurations)
            {
                // The name needs at least one character and no dot; the category may be empty but
                // not null, and also may not contain a dot.
                ValidateString(udcSetting.IdName, "UdcSetting.Name", 1, '.');
                ValidateString(udcSetting.DefaultCategory, "UdcSetting.Category", 0, '.');

                if (!Enum.IsDefined(typeof(SettingType), udcSetting.Type))
                {
                    throw new UserDirectoryConnectorValueException(() => "UdcSetting.Type");
                }

                // A null value passes. A non-null value is checked only against the per-type
                // limit, not MaxStringLength; for example Integer allows 10 characters, so
                // "12345678901" fails.
                var value = udcSetting.Value;
                var length = SettingsMaxLength(udcSetting);
                if (value != null && value.Length > length)
                {
                    ValidateFailed(value, "UdcSetting.Value");
                }
            }

            return configurations;
        }

        public bool Setup(Logger logger)
        {
            // _setupLock is static, so Setup calls on all instances of this class run one at a
            // time, each holding the lock for up to the fast timeout.
            lock (_setupLock)
            {
                return CallWithTimeout(() => _wrappedUdc.Setup(logger));
            }
        }

        private T CallWithTimeout<T>(Func<T> func)
        {
            return CallWithTimeout(func, TimeSpan.FromMinutes(TimeoutMinutesFastOperations));
        }

        /// <summary>
        /// Runs func asynchronously and waits on its handle; EndInvoke returns the result or
        /// rethrows what func threw. On timeout a TimeoutException is thrown and nothing here stops
        /// the call, which may still be running. A UdcException from the connector becomes a
        /// backend exception; other exceptions pass through unchanged.
        /// </summary>
        private T CallWithTimeout<T>(Func<T> func, TimeSpan timeout)
        {
            try
            {
                IAsyncResult waiter = func.BeginInvoke(null, null);
                if (waiter.AsyncWaitHandle.WaitOne(timeout))
                {
                    return func.EndInvoke(waiter);
                }
                throw new TimeoutException();
            }
            catch (UdcException e)
            {
                throw e.ConvertToBackendException();
            }
        }

        private void CallWithTimeout(Action action)
        {
            CallWithTimeout(action, TimeSpan.FromMinutes(TimeoutMinutesFastOperations));
        }

        /// <summary>
        /// Adapts an Action to the Func overload by returning a dummy 0.
        /// </summary>
        private void CallWithTimeout(Action action, TimeSpan timeout)
        {
            CallWithTimeout(() =>
            {
                action();
                return 0;
            }, timeout);
        }

        public void Dispose()
        {
            // Disposing the wrapped connector is also bounded by the fast timeout.
            CallWithTimeout(() => _wrappedUdc.Dispose());
        }

        private void ValidateFailed(string str, string errorMessage)
        {
            throw new UserDirectoryConnectorValueException(new LocalizedResource(() => Localization.QRS.repository_user_factories_userdirectoryfactory_property_error, str ?? "<null>", errorMessage));
        }

        /// <summary>
        /// Null always fails, even with minLength 0. With MaxStringLength 1023, a 1024-character
        /// string fails, as does "a.b" when '.' is forbidden. An empty forbiddenChars array forbids
        /// nothing.
        /// </summary>
        private void ValidateString(string str, string errorMessage, int minLength = 0, params char[] forbiddenChars)
        {
            var hasForbiddenChars = str != null && str.IndexOfAny(forbiddenChars) >= 0;
            
            if (str == null || str.Length < minLength || str.Length > MaxStringLength || hasForbiddenChars)
            {
                ValidateFailed(str, errorMessage);
            }
        }

        /// <summary>
        /// Applies the same checks as ValidateString to the account, but returns false and logs at
        /// debug level instead of throwing. SyncUsers passes no forbidden characters, so only null
        /// and length matter there.
        /// </summary>
        private bool UserHasAccount(UdcEntity entity, int minLength, params char[] forbiddenChars)
        {
            var account = entity.Account;
            
            var hasForbiddenChars = account != null && account.IndexOfAny(forbiddenChars) >= 0;
            
            if (account != null && account.Length >= minLength && account.Length <= MaxStringLength && !hasForbiddenChars)
            {
                return true;
            }

            _userSyncLog.Debug(string.Format(CultureInfo.InvariantCulture, "User with ExternalId={0} and Name={1} will not be synchronized; mandatory account information is missing for this user", entity.ExternalId, entity.FullName));
            
            return false;
        }

        /// <summary>
        /// Per-type limit for setting values; a type not listed here gets 0, so any non-empty value
        /// of that type fails.
        /// </summary>
        private static int SettingsMaxLength(UdcSetting setting)
        {
            switch (setting.Type)
            {
                case SettingType.String:
                    return 255;
                case SettingType.Property:
                    return 65000;
                case SettingType.Integer:
                    return 10;
                case SettingType.Boolean:
                    return 5;
            }
            return 0;
        }

        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly object _setupLock = new object();
    }
}
