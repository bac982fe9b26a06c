/*
 * Moves uploaded app files into per-user or default folders and imports them as new apps through
 * the engine. ApplyFileHardening relocates a file, picking its folder the way GetUserImportFolder
 * does, and the resulting path can then be passed to ImportAsync. ImportAsync stores a new app
 * record and has the engine import the file into that app's ID. When the app is published, it also
 * publishes the user's own objects. On failure it translates the error and hands the app ID to the
 * import purger before rethrowing. Whatever the outcome, the source file is deleted afterwards
 * unless the caller opts out.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.Engine;
using Repository.Core.Exceptions;
using Repository.Core.Logging;
using Repository.Core.Repository.Helper;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System.Globalization;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Resource.Support
{
    internal class AppUploadResourceSupport : IAppUploadResourceSupport
    {
        private readonly IQSLog _log;
        private readonly IModelRepository<App> _appRepository;
        private readonly IModelRepository<AppObject> _appObjectRepository;
        private readonly IEngineSDKFactory _engineFactory;
        private readonly Func<Guid, TimeSpan, IImportPurger> _importPurgerProvider;
        private readonly IUserContext _userContext;
        private readonly IQSLog _auditLog;
        private readonly IRepositoryFolderInformation _repositoryFolderInformation;
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Passed along with the app ID to the import purger provider when a failed import is
        /// handed over for cleanup.
        /// </summary>
        private readonly TimeSpan _importPurgerInterval = TimeSpan.FromSeconds(10);
        private readonly IAppObjectActions _appObjectActions;
        private readonly IAppSizeCache _appSizeCache;

        public AppUploadResourceSupport(IQSLogManager logManager, IModelRepository<App> appRepository, IModelRepository<AppObject> appObjectRepository, IAppObjectActions appObjectActions
                                      , IEngineSDKFactory engineFactory, Func<Guid, TimeSpan, IImportPurger> importPurgerProvider
                                      , IUserContext userContext, IRepositoryFolderInformation repositoryFolderInformation
                                      , IFileSystem fileSystem, IAppSizeCache appSizeCache)
        {
            _appRepository = appRepository;
            _appObjectRepository = appObjectRepository;
            _appObjectActions = appObjectActions;
            _engineFactory = engineFactory;
            _importPurgerProvider = importPurgerProvider;
            _userContext = userContext;
            // General messages go to the framework facility, while the file-move traces and the
            // import success record go to the audit facility.
            _log = logManager.GetLogger(Facility.Framework, typeof(AppUploadResourceSupport));
            _auditLog = logManager.GetLogger(Facility.Audit, GetType());
            _repositoryFolderInformation = repositoryFolderInformation;
            _fileSystem = fileSystem;
            _appSizeCache = appSizeCache;
        }

        private string GetBaseAppFolder()
        {
            return _repositoryFolderInformation.AppImportFolder;
        }

        /// <summary>
        /// A null current user, or any user who is not a service account, gets a per-user folder:
        /// UserDirectory "DIR" and UserId "u1" give AppImportFolder combined with DIR and u1.
        /// Service accounts use the default app folder.
        /// </summary>
        public string GetUserImportFolder()
        {
            if (!(_userContext.CurrentUser()?.IsServiceAccount() ?? false))
            {
                return Path.Combine(GetBaseAppFolder(), _userContext.UserDirectory, _userContext.UserId);
            }
            // import to default app directory for tasks also
            return _repositoryFolderInformation.DefaultAppFolder;
        }

        /// <summary>
        /// Moves the file into the chosen folder under its own file name, creating the folder first
        /// if needed, and returns the new path. When the source path yields no file name, nothing
        /// is moved and an empty string is returned. A failure is logged with whatever target path
        /// was computed so far, possibly still empty, and rethrown.
        /// </summary>
        public string ApplyFileHardening(string sourcePath, bool concernsDefaultApps)
        {
            var targetPath = string.Empty;
            try
            {
                var userFolder = concernsDefaultApps ? _repositoryFolderInformation.DefaultAppFolder : GetUserImportFolder();
                if (!_fileSystem.DirectoryExists(userFolder))
                    _fileSystem.CreateDirectory(userFolder);
                var fileName = Path.GetFileName(sourcePath);
                if (fileName != null)
                {
                    targetPath = Path.Combine(userFolder, fileName);
                    _auditLog.Debug($"Start moving file from {sourcePath} to {targetPath}");
                    _fileSystem.FileMove(sourcePath, targetPath);
                    _auditLog.Debug($"Finish moving file from {sourcePath} to {targetPath}");
                }
            }
            catch (Exception ex)
            {
                _log.Error(Format.AsInvariant($"Could not move source file from '{sourcePath}' to secure path '{targetPath}'"), ex);
                throw;
            }
            return targetPath;
        }

        /// <summary>
        /// Returns the imported app as read back from the repository, with privileges appended when
        /// appendPrivileges is set.
        /// </summary>
        public async Task<App> ImportAsync(string path, string name, bool keepData, bool deleteFileAfterwards = true, bool appendPrivileges = false, bool excludeConnections = false, bool deleteAppOnFail = false)
        {
            try
            {
                Exception error = null;
                bool isMigrationError = false;
                bool errorMessageLocalized = true;
                App app = null;

                //Create an app for import.
                try
                {
                    // The record is stored before the engine import so the engine imports into the
                    // ID of an existing repository entry; that same ID goes to the purger if the
                    // import fails.
                    app = new App { Name = name };
                    app.Identify();
                    app = _appRepository.Add(app, false);

                    if (_userContext.AdditionalInfo != null)
                    {
                        _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = app.Name;
                        _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = app.ID.ToString();
                    }

                    using (var engineSDK = _engineFactory.CreateAsUser(_userContext))
                    {
                        await engineSDK.ImportAppExAsync(app.ID.ToString(), path, Enumerable.Empty<string>(), excludeConnections);
                        // For an app marked as published, each object of this app owned by the
                        // current user is published too; objects owned by others are left
                        // untouched.
                        if (app.Published)
                        {
                            foreach (var sheet in _appObjectRepository.GetAll(x => x.App != null && x.App.ID == app.ID)
                                                                      .Where(x => _userContext.CurrentUser().ID.Equals(x.Owner.ID)))
                            {
                                _appObjectActions.Publish(sheet, true);
                            }
                        }
                    }
                }
                catch (SecurityException se)
                {
                    // Security exceptions skip localization and the purger and propagate
                    // unchanged, though the finally block still runs.
                    _log.Debug(() => "AppUploadResourceSupport: rethrowing security exception", se);
                    throw;
                }
                catch (Exception ex)
                {
                    // An AggregateException is unwrapped to its inner exception, so a migration
                    // failure raised inside the engine call still matches the type check below.
                    // The localizer reports through errorMessageLocalized whether it produced a
                    // localized message. When it returns null, a plain exception carrying the
                    // message, with the original as its inner exception, is used instead.
                    if (ex is AggregateException)
                    {
                        ex = ex.InnerException;
                        error = LocalizationSupport.GetLocalizedException(ex, out errorMessageLocalized) ?? new Exception(ex.Message, ex);
                    }
                    if (ex is AppMigrationException)
                    {
                        isMigrationError = true;
                    }

                    // Only non-aggregate exceptions reach this point with error still unset,
                    // because the aggregate branch always assigns it.
                    if (error == null)
                    {
                        error = LocalizationSupport.GetLocalizedException(ex, out errorMessageLocalized) ?? new Exception(ex.Message, ex);
                    }
                }

                if (error != null)
                {
                    // Messages the localizer could not localize are passed through the engine
                    // exception translation before being thrown.
                    if (!errorMessageLocalized)
                    {
                        _log.Info(() => "AppUploadResourceSupport: detected non-localized error", error);
                        error = EngineExceptionTranslation.TranslateException(error);
                    }

                    try
                    {
                        // A non-migration failure always hands the app to the purger. A migration
                        // failure does so only when deleteAppOnFail is true; otherwise the app
                        // record stays.
                        if (app != null && app.ID != Guid.Empty && (!isMigrationError || deleteAppOnFail))
                        {
                            _importPurgerProvider(app.ID, _importPurgerInterval);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Cleanup errors are only logged at debug level, so the caller receives
                        // the import error rather than the cleanup error.
                        _log.Debug(() => "AppUploadResourceSupport: Exception while processing the original exception", ex);
                    }

                    throw error;
                }

                // On success, this text names the real user, while the audit message below names
                // the current user.
                if (_userContext.AdditionalInfo != null)
                {
                    _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] =
                        string.Format(CultureInfo.InvariantCulture, "App with id '{0}' and name '{1}' was imported by user '{2}'",
                        app.ID, app.Name, _userContext.CurrentRealUser().UserName());
                }

                _auditLog.Info(new AuditLogData(AuditLogData.UserAction.Add, _userContext, app.ID), () =>
                {
                    var user = _userContext.CurrentUser();
                    return Format.AsInvariant($"App '{app.Name}' ({app.ID}) was imported by user '{user.UserDirectory}\\{user.UserId}'");
                });

                // Waits until the app size cache has synced this app before reading it back.
                await _appSizeCache.WaitForSizeSync(app.ID);

                return _appRepository.Get(app.ID, appendPrivileges);
            }
            finally
            {
                if (deleteFileAfterwards)
                {
                    try
                    {
                        // Deletion failures are logged and swallowed, so they never replace the
                        // import result or the import error.
                        _fileSystem.FileDelete(path, false);
                    }
                    catch (Exception ex)
                    {
                        _log.Debug(() => Format.AsInvariant($"AppUploadResourceSupport: Exception while deleting file after import; path={path}"), ex);
                    }
                }
            }
        }
    }
}
