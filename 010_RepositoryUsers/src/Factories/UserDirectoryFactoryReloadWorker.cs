/*
 * Reloads every stored user directory into the connector factory and brings each directory's
 * stored settings up to date with its connector. ReloadUserDirectories runs under elevated
 * privileges. It registers each directory with the factory. When the factory yields a connector,
 * it compares the connector's configuration with the stored settings, and any setting the
 * connector reports but the database lacks is converted through the setting tools and saved.
 * Failures go to the user-sync logger.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.Logging;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Core.Exceptions;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Users.Support;

namespace Repository.Users.Factories
{
    public class UserDirectoryFactoryReloadWorker : IUserDirectoryFactoryReloadWorker
    {
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;

        private readonly IPrivileges _privileges;

        private readonly IUserRepositoryHandler _repository;

        private readonly IUserDirectorySettingTools _settingTools;

        private readonly IUserDirectoryFactory _userDirectoryFactory;

        private readonly IQSLog _userSyncLog;


        public UserDirectoryFactoryReloadWorker(IPrivileges privileges,
            IUserRepositoryHandler repository,
            IUserDirectorySettingTools settingTools,
            IQSLogManager logManager, IUserDirectoryFactory userDirectoryFactory)
        {
            _privileges = privileges ?? throw new ArgumentNullException(nameof(privileges));

            _repository = repository ?? throw new ArgumentNullException(nameof(repository));

            _settingTools = settingTools ?? throw new ArgumentNullException(nameof(settingTools));

            // logManager is only used to create the logger and is not stored, so it is checked on
            // its own with a discard.
            _ = logManager ?? throw new ArgumentNullException(nameof(logManager));

            _userDirectoryFactory = userDirectoryFactory ?? throw new ArgumentNullException(nameof(userDirectoryFactory));

            _userSyncLog = logManager.GetLogger(Facility.UserSync, _declaringType);
        }

        public void ReloadUserDirectories()
        {
            // The elevation scope is disposed when the using block ends, so both catch blocks also
            // run with elevated privileges.
            using (_privileges.ElevatePrivileges())
            {
                // An exception ends the whole loop, so directories after the failing one are not
                // processed in this call.
                try
                {
                    var userDirectoryRepository = _repository.GetUserDirectoryRepository();
                    foreach (UserDirectory userDirectory in userDirectoryRepository.GetAll())
                    {
                        _userDirectoryFactory.AddUserDirectory(userDirectory);
                        // Settings are only compared when the factory returns a connector for the
                        // directory's ID after registration.
                        if (_userDirectoryFactory.TryGetValue(userDirectory.ID, out IUserDirectoryConnector udc))
                        {
                            var dbSettings = userDirectory.Settings;
                            // Keeps connector settings whose IdName matches no stored setting
                            // Name; e.g. connector A,B,C against stored A,B gives [C].
                            var removedSettings = udc.GetConfiguration().Where(udcs => dbSettings.All(dbs => dbs.Name != udcs.IdName)).ToList();
                            if (removedSettings.Count > 0)
                            {
                                var newSettings = new List<UserDirectorySettings>();
                                // Stored settings come first and are kept as they are; only the
                                // missing ones are appended, so existing values are never
                                // overwritten.
                                newSettings.AddRange(userDirectory.Settings);
                                newSettings.AddRange(_settingTools.CreateSettingsFromExternal(removedSettings.ToList()));
                                userDirectory.Settings = newSettings;
                                userDirectoryRepository.Update(userDirectory);
                            }
                        }
                    }
                }
                catch (PersistenceFailedException e)
                {
                    LogUdcError("ReloadUserDirectories persistence", e, null);
                }
                catch (Exception e)
                {
                    LogUdcError("ReloadUserDirectories general", e, null);
                    // The break only happens with a debugger attached, so production runs just
                    // log.
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                }
            }
        }

        private void LogUdcError(string callType, Exception ex, IUserDirectoryConnector udc)
        {
            // Callers here pass a null connector, so the text becomes e.g. "ReloadUserDirectories
            // general of type " plus the connector interface type, followed by ": ".
            _userSyncLog.Error(callType + UserSyncWorkerHelper.TryGetUdcName(udc) + ": ", ex);
        }
    }
}
