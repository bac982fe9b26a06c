/*
 * Provides the app operations behind the REST layer: get, add, copy, publish, reload, delete,
 * replace, upload and import, export, privilege previews and availability checks. The repositories
 * hold the app records, and an engine SDK, created per call as the current user, does the matching
 * work in the engine. Copy writes the new app record in a transaction, then asks the engine to
 * copy the content, and deletes the record again if that engine step fails. Replace and
 * import-replace collect the target's object IDs and pass them to the engine through the shared
 * ReplaceAsync helper. Most changing operations put audit details into the user context's
 * AdditionalInfo, or into the log master, so the logging attribute can report them. SetUniqueName
 * builds a name that no other app has, ignoring case, by adding "(n)" tokens and trimming to the
 * Name property's maximum length.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.Engine;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Logging;
using Repository.Core.Managers;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Helper;
using Repository.Core.Resource.Support;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Seeding.Support;
using Repository.Core.StaticContent;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Localization;
using Stream = Repository.Domain.Model.Stream;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Holds no per-request state of its own: every call reads the current user from the injected
    /// user context, and the only static state is the cached maximum name length.
    /// </summary>
    internal class AppResource : IAppResource
    {
        private readonly IAppObjectPrivilegesResourceSupport _appObjectPrivilegesResourceSupport;
        private readonly IAppContentReferencesHandler _appContentReferencesHandler;
        private readonly IModelRepository<AppObject> _appObjectRepository;
        private readonly IModelRepository<AppDataSegment> _appDataSegmentRepository;
        private readonly IModelRepository<AppInternal> _appInternalRepository;
        private readonly IModelRepository<AppContent> _appContentRepository;
        private readonly IModelRepository<FileExtensionWhiteList> _whiteListRepository;
        private readonly IAppReloadManager _appReloadManager;
        private readonly IQSLogManager _logManager;
        private readonly IModelRepository<App> _appRepository;
        private readonly IEngineSDKFactory _engineFactory;
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly ISecurityFilter _securityFilter;
        private readonly IPrivileges _privileges;
        private readonly ILogMaster _logMaster;
        private readonly ISystemInformation _systemInformation;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IUserContext _userContext;
        private readonly ISecurityRuleEngine _securityRuleEngine;
        private readonly ISecurityAllowance _securityAllowance;
        private readonly IAppSizeCache _appSizeCache;
        private readonly IAppActions _appActions;
        private readonly IAppResourceSupport _appResourceSupport;
        private readonly IAppUploadResourceSupport _appUploadResourceSupport;
        private readonly IDefaultAppsUtil _defaultAppsUtil;
        private readonly IAppExporter _appExporter;
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Maps a path to file information; GetImportAppFilePath uses it to check that an import
        /// file exists and that its full name matches the path that was built.
        /// </summary>
        private readonly Func<string, IFileInformation> _fileInformationProvider;
        /// <summary>
        /// The three loggers are created in the constructor from the log manager, one per facility,
        /// each tagged with this class's type.
        /// </summary>
        private readonly IQSLog _appLog;
        private readonly IQSLog _auditLog;
        private readonly IQSLog _systemLog;
        private readonly ISorter _sorter;
        private readonly IModelRepository<Stream> _streamRepository;

        /// <summary>
        /// Shape of the engine call that ReplaceAsync runs; a false result is turned into a
        /// ServerException, so implementations must return true on success.
        /// </summary>
        private delegate Task<bool> EngineReplaceApp(IEngineSDK engineSDK, string targetAppId, IEnumerable<string> ids);

        public AppResource(IModelRepository<App> appRepository,
            IAppReloadManager appReloadManager,
            IQSLogManager logManager,
            ITransactionUtility transactionUtility,
            IModelRepository<AppObject> appObjectRepository,
            IEngineSDKFactory engineFactory,
            IModelRepository<AppDataSegment> appDataSegmentRepository,
            IModelRepository<AppInternal> appInternalRepository,
            IModelRepository<AppContent> appContentRepository,
            IModelRepository<FileExtensionWhiteList> whiteListRepository,
            IAppObjectPrivilegesResourceSupport appObjectPrivilegesResourceSupport,
            IAppContentReferencesHandler appContentReferencesHandler,
            IUserContext userContext,
            IPrivileges privileges,
            IExpressionBuilder expressionBuilder,
            ISecurityFilter securityFilter,
            ISystemInformation systemInformation,
            ILogMaster logMaster,
            ISecurityRuleEngine securityRuleEngine,
            ISecurityAllowance securityAllowance,
            IAppSizeCache appSizeCache,
            IAppActions appActions,
            IAppResourceSupport appResourceSupport,
            IAppUploadResourceSupport appUploadResourceSupport,
            IDefaultAppsUtil defaultAppsUtil,
            IAppExporter appExporter,
            IFileSystem fileSystem,
            Func<string, IFileInformation> fileInformationProvider,
            ISorter sorter,
            IModelRepository<Stream> streamRepository)
        {
            _appRepository = appRepository;
            _appReloadManager = appReloadManager;
            _logManager = logManager;
            _transactionUtility = transactionUtility;
            _appObjectRepository = appObjectRepository;
            _engineFactory = engineFactory;
            _appDataSegmentRepository = appDataSegmentRepository;
            _appInternalRepository = appInternalRepository;
            _appContentRepository = appContentRepository;
            _whiteListRepository = whiteListRepository;
            _appObjectPrivilegesResourceSupport = appObjectPrivilegesResourceSupport;
            _appContentReferencesHandler = appContentReferencesHandler;
            _userContext = userContext;
            _privileges = privileges;
            _expressionBuilder = expressionBuilder;
            _securityFilter = securityFilter;
            _systemInformation = systemInformation;
            _logMaster = logMaster;
            _securityRuleEngine = securityRuleEngine;
            _securityAllowance = securityAllowance;
            _appSizeCache = appSizeCache;
            _appActions = appActions;
            _appResourceSupport = appResourceSupport;
            _appUploadResourceSupport = appUploadResourceSupport;
            _defaultAppsUtil = defaultAppsUtil;
            _appExporter = appExporter;
            _fileSystem = fileSystem;
            _fileInformationProvider = fileInformationProvider;

            // The loggers need the log manager passed in, which is why they are built here rather
            // than injected.
            _appLog = logManager.GetLogger(Facility.App, GetType());
            _auditLog = logManager.GetLogger(Facility.Audit, GetType());
            _systemLog = logManager.GetLogger(Facility.System, GetType());
            _sorter = sorter;
            _streamRepository = streamRepository;
        }

        /// <summary>
        /// Passes straight to the repository; appendPrivileges asks for the caller's privileges to
        /// be attached to the returned app.
        /// </summary>
        public App Get(Guid id, bool appendPrivileges = false)
        {
            return _appRepository.Get(id, appendPrivileges);
        }

        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.CreateApp, Service = GarvovexService.QseowQRS)]
        public App Add(App item, bool appendPrivileges = false)
        {
            // Identify runs before the audit fields are set so that item.ID already holds the new
            // ID in the logged message.
            _appRepository.Identify(item);
            _logMaster.SetAdditionalInfoFields(_userContext, item.ID.ToString(), item.Name, string.Format(CultureInfo.InvariantCulture, "App with id '{0}' and name '{1}' added", item.ID, item.Name));
            return _appRepository.Add(item, appendPrivileges);
        }

        /// <summary>
        /// Duplicates an app: checks read access and the duplicate permission, creates the new
        /// record (with a whitelist copy if one exists), copies content references, and asks the
        /// engine to copy the app content; on engine failure the new record is deleted and the
        /// translated error is thrown.
        /// </summary>
        public App MakeCopy(Guid id, string name = null, bool includeCustomProperties = false)
        {
            // srcApp stays null until Get succeeds, so the catch block can tell a failed lookup
            // from a failure in the later duplicate check.
            App srcApp = null;
            try
            {
                srcApp = _appRepository.Get(id);
                _securityAllowance.DuplicateApp(srcApp);
            }
            catch (EntityNotFoundException ex)
            {
                // Only a failed lookup is logged as a 404 not-found audit entry and rethrown from
                // here.
                if (srcApp == null)
                {
                    _logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext, null,
                                                   null,
                                                   "/qrs/{id}/copy?name={name}", UseCase.AppCopy, 404,
                                                   "EntityNotFound",
                                                   string.Format(CultureInfo.InvariantCulture, "App: Cannot find the item for the Get operation (HTTP code: 404). Duplicate failed. App  with '{0}' does not exist", id), exception: ex,
                                                   exceptionMessageErrorDescription: true);
                    throw;
                }
            }
            catch (SecurityException ex)
            {
                // A denied duplicate check is logged as a 403 security audit entry before the
                // exception is rethrown.
                _logMaster.AddAuditSecurityLogging(_logManager, GetType(), _userContext, SecurityClass.App, String.Empty, id.ToString(), null,
                                                   "/qrs/{id}/copy?name={name}", UseCase.AppCopy, 403,
                                                   "Access Denied",
                                                   string.Format(CultureInfo.InvariantCulture, "Access denied to App '{0}'", id) , ex);
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure while loading or checking the source is logged with the
                // exception's HResult and message, then rethrown.
                _logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext, id.ToString(),
                                               null,
                                               "/qrs/{id}/copy?name={name}", UseCase.AppCopy, ex.HResult, ex.Message,
                                               string.Format(CultureInfo.InvariantCulture, "Duplicate failed. App '{0}", id), exception: ex,
                                               exceptionMessageErrorDescription: true);
                    throw;
            }

            // For a source app that sits in a stream, only objects that are both published and
            // approved are copied; an app outside any stream has all its objects copied.
            var appObjIDs = srcApp.Stream != null ?
                _appObjectRepository.GetAll(q => q.App != null && q.App.ID == srcApp.ID && q.Published && q.Approved).Select(x => x.ID) :
                _appObjectRepository.GetAll(q => q.App != null && q.App.ID == srcApp.ID).Select(x => x.ID);

            // Internal objects of the source are always copied; Union also drops any ID that
            // appears in both lists.
            appObjIDs = appObjIDs.Union(_appInternalRepository.GetAll(q => q.App != null && q.App.ID == id).Select(x => x.ID));

            App targetApp = null;

            // Creating the app record and its whitelist-bearing AppContent in one transaction
            // keeps them consistent; engine work happens only after this commits.
            _transactionUtility.RunInTransaction(() =>
            {
                targetApp = new App();
                targetApp.Identify();
                // With no name given, the copy gets a unique name based on the source name, for
                // example "Sales" becomes "Sales(1)" when "Sales" already exists.
                if (String.IsNullOrEmpty(name))
                {
                    SetUniqueName(targetApp, srcApp.Name);
                }
                else
                {
                    targetApp.Name = name;
                }

                // A copy of a published app records the source as its TargetAppId, which
                // ReplaceTarget later reads to find the app to republish over.
                if (srcApp.Published)
                {
                    targetApp.TargetAppId = srcApp.ID;
                }

                // Only these descriptive fields are carried over; owner, stream and publish state
                // are left at the new app's defaults.
                targetApp.Description = srcApp.Description;
                targetApp.Thumbnail = srcApp.Thumbnail;
                targetApp.SavedInProductVersion = srcApp.SavedInProductVersion;
                targetApp.LastReloadTime = srcApp.LastReloadTime;
                targetApp.DynamicColor = srcApp.DynamicColor;

                if (includeCustomProperties)
                {
                    // New CustomPropertyValue instances are built, each given its own ID, so the
                    // copy does not share value rows with the source.
                    targetApp.CustomProperties = srcApp.CustomProperties.Select(x => new CustomPropertyValue { Value = x.Value, Definition = x.Definition }).ToList();
                    targetApp.CustomProperties.ForEach(x => x.Identify());
                }

                // Only the first AppContent's whitelist is taken; its scalar copy does not include
                // FileExtensions, so that list is copied across explicitly.
                var srcApplicationWhitelist = srcApp.AppContents.Select(x =>
                {
                    var whitelist = x.WhiteList?.GetScalarCopy(false, false);
                    if (whitelist != null)
                    {
                        whitelist.FileExtensions = x.WhiteList?.FileExtensions;
                    }
                    return whitelist;
                }).FirstOrDefault();

                AppContent appContent = null;
                if (srcApplicationWhitelist != null)
                {
                    // The whitelist and the AppContent that links it to the new app are created
                    // with elevated privileges.
                    using (_privileges.ElevatePrivileges())
                    {
                        srcApplicationWhitelist.Identify();
                        _whiteListRepository.Add(srcApplicationWhitelist);

                        appContent = new AppContent
                        {
                            App = targetApp,
                            WhiteList = srcApplicationWhitelist
                        };
                        appContent.Identify();
                        targetApp.AppContents.Add(appContent);
                    }
                }

                // The app record is added with security disabled, and the returned instance
                // replaces targetApp, so later steps work with the stored app.
                using (_privileges.DisableSecurity())
                {
                    targetApp = _appRepository.Add(targetApp);
                }

                // With no whitelist there is no AppContent to store, so the transaction body ends
                // here.
                if (appContent == null)
                {
                    return;
                }
                // The AppContent is stored only after the app is added, because it refers to the
                // stored app.
                using (_privileges.ElevatePrivileges())
                {
                    //Add corresponding AppContent with whitelist to the new app
                    _appContentRepository.Add(appContent);
                }
            });

            //copy app content meta data
            _appContentReferencesHandler.CopyAllContent(srcApp.ID, targetApp.ID, false);

            // handleEngineError marks that the new record must be deleted; engineError holds the
            // exception to throw after that cleanup.
            var handleEngineError = false;
            Exception engineError = null;
            try
            {
                // The SDK runs as the calling user and is disposed in the Finally step of the
                // chain.
                var engineSDK = _engineFactory.CreateAsUser(_userContext);
                // A false engine result becomes a ServerException; Catch stores any failure in
                // engineError instead of throwing, and Wait blocks until the chain completes.
                engineSDK.CopyAppAsync(targetApp.ID.ToString(), srcApp.ID.ToString(), appObjIDs.Select(x => x.ToString())).Then(result =>
                  {
                      if (!result)
                          throw new ServerException("Engine copy returned false");
                  }).Catch<Exception>(ex => engineError = ex).Finally(engineSDK.Dispose).Wait();
                // Throwing here sends the failure into the outer catch, which logs it again,
                // translates it and flags the new record for deletion.
                if (engineError != null)
                {
                    _logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext, targetApp.ID.ToString(), targetApp.Name,
                                                   "/qrs/{id}/copy?name={name}", UseCase.AppCopy, engineError.HResult,
                                                   engineError.Message,
                                                   string.Format(CultureInfo.InvariantCulture, "Duplicate failed. App '{0}' duplicated to '{1}'. Additional info: '{2}'", srcApp.Name, targetApp.Name, engineError.Message),
                                                   exception: engineError,
                                                   exceptionMessageErrorDescription: true);
                    throw engineError;
                }

                // Success is logged with the real user's name, even when the call runs for another
                // user.
                _logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext, targetApp?.ID.ToString() ?? "0", targetApp?.Name, "/qrs/{id}/copy?name={name}", UseCase.AppCopy, 0,
                    "Success", string.Format(CultureInfo.InvariantCulture, "App '{0}' duplicated to '{1}' by '{2}'", srcApp.Name, targetApp?.Name, _userContext.CurrentRealUser().UserName()), exceptionMessageErrorDescription: false);
            }
            catch (Exception ex)
            {
                handleEngineError = true;
                // Exceptions from the waited chain may arrive as AggregateException; the inner
                // exception is logged and translated instead.
                if (ex is AggregateException)
                    ex = ex.InnerException;
                _logMaster.AddAuditActivityLogging(_logManager, GetType(), _userContext, targetApp.ID.ToString(), targetApp.Name,
                                                   "/qrs/{id}/copy?name={name}", UseCase.AppCopy, ex.HResult, ex.Message,
                                                   string.Format(CultureInfo.InvariantCulture, "Duplicate failed. App '{0}' duplicated to '{1}'. Additional info: '{2}'", srcApp.Name, targetApp.Name, ex.Message + (ex.InnerException != null ? " : " + ex.InnerException.Message : "")),
                                                   exception: ex,
                                                   exceptionMessageErrorDescription: true);
                // The translated exception is thrown only after the new record has been deleted
                // below.
                engineError = EngineExceptionTranslation.TranslateException(ex);
            }
            // Deleting the new record means a failed engine copy does not leave an app record
            // without engine content.
            if (handleEngineError)
            {
                if (targetApp != null)
                {
                    _appRepository.Delete(targetApp.ID);
                }
                targetApp = null;
            }

            if (engineError != null) throw engineError;

            // The new app's cached size is copied from the source's temporary size entry.
            _appSizeCache.CopyTempAppSize(targetApp.ID, srcApp.ID);
            var app = _appRepository.Get(targetApp.ID);
            // The app is read again after the engine copy, and the source's MigrationHash is
            // written to it only when the two differ, which avoids an update that changes nothing.
            if (app.MigrationHash != srcApp.MigrationHash)
            {
                app.MigrationHash = srcApp.MigrationHash;
                _appRepository.Update(app);
            }
            return app;
        }

        /// <summary>
        /// Publishes an app to a stream, optionally renaming it first, and records audit details
        /// about the publish and any rename.
        /// </summary>
        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.PublishApp, Service = GarvovexService.QseowQRS)]
        public App Publish(Guid id, Guid streamId, string name = null)
        {
            string oldName = null;

            App app;
            // The app is read with security disabled; the permission to publish is left to
            // _appActions.Publish.
            using (_privileges.DisableSecurity())
            {
                app = _appRepository.Get(id);
            }

            // The old name is kept only when a new name is given, so that a rename can be reported
            // afterwards.
            if (!string.IsNullOrEmpty(name))
            {
                oldName = app.Name;
                app.Name = name;
            }

            app = _appActions.Publish(app, streamId);

            // The new name is set again on the app returned by Publish, and the audit fields are
            // updated with it.
            if (!string.IsNullOrEmpty(name))
            {
                app.Name = name;
                _logMaster.SetAdditionalInfoFields(_userContext, app.ID.ToString(), app.Name);
            }

            // The message is built inside a lambda, so the formatting happens only when the logger
            // asks for it.
            _auditLog.Info(new AuditLogData(_userContext), () =>
                string.Format(CultureInfo.InvariantCulture, "App '{0}' ({0}:{1}) was published by user '{2}\\{3}'",
                new object[] { app.Name, app.ID, _userContext.CurrentUser().UserDirectory, _userContext.CurrentUser().UserId }));

            // A rename note is added only when a new name was given and it differs from the old
            // one.
            if (oldName != null && oldName != app.Name)
            {
                _logMaster.SetAdditionalInfoFields(_userContext, null, null, string.Format(CultureInfo.InvariantCulture, "App '{0}' renamed to '{1}'", oldName, app.Name));
            }
            return app;
        }

        /// <summary>
        /// Starts a reload of the app's data through the reload manager.
        /// </summary>
        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.ReloadApp, Service = GarvovexService.QseowQRS)]
        public void Reload(Guid id)
        {
            var app = _appRepository.Get(id);

            // Audit fields are set only when the user context carries an AdditionalInfo
            // dictionary.
            if ((_userContext.AdditionalInfo != null))
            {
                _logMaster.SetAdditionalInfoFields(_userContext, app.ID.ToString(), app.Name);
            }

            try
            {
                // The returned task is not awaited here, so only exceptions thrown before the task
                // is handed back reach this catch and get logged.
                _appReloadManager.ReloadAppAsync(app);
            }
            catch (Exception ex)
            {
                _appLog.Error(new QrsApplicationLogData(app.Name, _userContext), "Error to start reloading of app data", ex);
                throw;
            }
        }

        /// <summary>
        /// Lists hub apps. A filter starting with "myspace" is rewritten: "myspace-extended"
        /// becomes "published eq false", any other such filter becomes the current user's owner
        /// clause, and either one is joined with an "or Stream.ID eq" clause for each stream. With
        /// streams A and B, "myspace" becomes "owner.ID eq &lt;user&gt; or Stream.ID eq A or
        /// Stream.ID eq B".
        /// </summary>
        public List<App> HubAppList(string filter = null, string orderBy = null, bool appendAllPrivileges = false)
        {
            if (filter != null && filter.StartsWith("myspace", StringComparison.OrdinalIgnoreCase))
            {
                // With no streams the joined string is empty and no stream clause is added.
                var streamIds = string.Join(" or Stream.ID eq ", _streamRepository.GetAll().Select(x => x.ID.ToString()));
                filter = (filter.Equals("myspace-extended", StringComparison.OrdinalIgnoreCase)
                    ? "published eq false"
                    : $"owner.ID eq {_userContext.CurrentUser().ID}") + (string.IsNullOrEmpty(streamIds) ? "" : $" or Stream.ID eq {streamIds}");
            }
            var result = _appResourceSupport.GetAppList(_expressionBuilder.FromFilter<App>(filter, CaseComparator.Lower),
                appendAllPrivileges)
                .Select(x =>
                {
                    // Each custom property definition has its ChoiceValues replaced by an empty
                    // array before returning; the Select is deferred, so this runs when ToList
                    // enumerates it.
                    x.CustomProperties.ForEach(y => y.Definition.ChoiceValues = new string[0]);
                    return x;
                });
            // Results are sorted only when orderBy is given; otherwise they keep the order from
            // the support call.
            return (orderBy != null ? _sorter.OrderBy(result, orderBy) : result).ToList();
        }

        /// <summary>
        /// Returns exactly the same list as HubAppList.
        /// </summary>
        public List<App> HubAppListCondensed(string filter = null, string orderBy = null, bool appendAllPrivileges = false)
        {
            return HubAppList(filter, orderBy, appendAllPrivileges);
        }

        /// <summary>
        /// Fetches the app and refreshes its AvailabilityStatus before returning it.
        /// </summary>
        public App HubInfo(Guid id, bool privileges = false)
        {
            var result = _appRepository.Get(id, privileges);
            _appResourceSupport.UpdateAvailabilityStatus(false, result);
            return result;
        }

        /// <summary>
        /// Deletes the app in the engine after the security filter allows it; the repository record
        /// is not deleted in this method.
        /// </summary>
        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.DeleteApp, Service = GarvovexService.QseowQRS)]
        public void Delete(Guid id)
        {
            var app = _appRepository.Get(id);
            // Audit fields are set only when the app was found; the same check guards the final
            // note.
            if (app != null)
            {
                _logMaster.SetAdditionalInfoFields(_userContext, app.ID.ToString(), app.Name);
            }

            // The delete permission is checked before any engine call, so a forbidden delete
            // leaves the engine untouched.
            if (!_securityFilter.AllowDelete(_appRepository.Get(id))) throw new SecurityException(() => "Delete forbidden", null);
            try
            {
                Exception engineError = null;
                var engineSDK = _engineFactory.CreateAsUser(_userContext);
                // A false engine result becomes a ServerException; errors are stored by Catch and
                // thrown after Wait.
                engineSDK.DeleteAppAsync(id.ToString()).Then(result =>
                {
                    if (!result)
                        throw new ServerException("Engine delete returned false");
                }).Catch<Exception>(ex => engineError = ex).Finally(engineSDK.Dispose).Wait();

                if (engineError != null) throw engineError;
            }
            catch(Exception ex)
            {
                // AggregateException is unwrapped, so the translation sees the engine's own
                // exception.
                if (ex is AggregateException)
                    ex = ex.InnerException;
                throw EngineExceptionTranslation.TranslateException(ex);
            }

            if (app != null)
            {
                _logMaster.SetAdditionalInfoFields(_userContext, null, null, string.Format(CultureInfo.InvariantCulture, "App deleted in Engine"));
            }
        }

        /// <summary>
        /// Creation can be previewed only in the hub rule context or on a node whose purpose is not
        /// production; otherwise the answer is false.
        /// </summary>
        public bool PreviewCreatePrivilege(App item)
        {
            if (_userContext.Environment().GetRuleContext() == RuleContextEnum.Hub || 
                _systemInformation.LocalNode.NodePurpose != NodePurposeEnum.Production) return _appRepository.PreviewCreatePrivilege(item);

            return false;
        }

        /// <summary>
        /// Returns the repository's privilege preview and, for the rule context checked below on a
        /// production node, removes "create".
        /// </summary>
        public List<string> PreviewPrivileges(App item, long privilegesFilter = (long)SecurityActions.All)
        {
            var privileges = _appRepository.PreviewPrivileges(item, privilegesFilter);
            // SecurityActions.Create is compared with 1, so this early return depends on the numeric
            // value of that flag.
            if ((privilegesFilter & (long)SecurityActions.Create) != 1)
                return privileges;
            // "create" is removed only when it is present in the list.
            if (_userContext.Environment().GetRuleContext() == RuleContextEnum.Garvora &&
                _systemInformation.LocalNode.NodePurpose == NodePurposeEnum.Production && privileges.IndexOf("create") != -1)
                privileges.Remove("create");

            return privileges;
        }

        /// <summary>
        /// An unknown ID returns Ok instead of throwing; a found app has its status refreshed
        /// before it is returned.
        /// </summary>
        public AppAvailabilityStatus AvailabilityStatus(Guid id)
        {
            var result = _appRepository.GetOrDefault(x => x.ID == id);
            if (result == null) return AppAvailabilityStatus.Ok; 

            _appResourceSupport.UpdateAvailabilityStatus(false, result);
            return result.AvailabilityStatus;
        }
        
        /// <summary>
        /// Both apps must exist, because Get is used for each; the work is done in InternalReplace.
        /// </summary>
        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.ReplaceApp, Service = GarvovexService.QseowQRS)]
        public App Replace(Guid id, Guid targetAppId)
        {
            var sourceApp = _appRepository.Get(id);
            var targetApp = _appRepository.Get(targetAppId);

            return InternalReplace(sourceApp, targetApp);
        }

        /// <summary>
        /// The target is the app named by the source's TargetAppId, which MakeCopy sets when the
        /// copied app was published; a missing target raises a validation error.
        /// </summary>
        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.ReplaceApp, Service = GarvovexService.QseowQRS)]
        public App ReplaceTarget(Guid id)
        {
            var sourceApp = _appRepository.Get(id);
            var targetApp = _appRepository.GetOrDefault(sourceApp.TargetAppId);

            if (targetApp == null)
                throw new ValidationFailedException(() => QRS.repository_core_resource_appreplaceresource_republish_target_not_found);

            return InternalReplace(sourceApp, targetApp);
        }

        /// <summary>
        /// Hardening is applied to the uploaded path first, and the file is deleted after import
        /// because deleteFileAfterwards is true.
        /// </summary>
        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.UploadApp, Service = GarvovexService.QseowQRS)]
        public App Upload(string path, string name, bool keepData = true, bool appendPrivileges = false, bool excludeConnections = false)
        {
            path = _appUploadResourceSupport.ApplyFileHardening(path, false);
            return InternalImport(path, name, keepData, appendPrivileges, excludeConnections, true);
        }

        /// <summary>
        /// The file name is resolved inside the user's import folder, and the file is kept after
        /// import.
        /// </summary>
        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.UploadApp, Service = GarvovexService.QseowQRS)]
        public App Import(string fileName, string name, bool keepData = true, bool appendPrivileges = false, bool excludeConnections = false)
        {
            string path = GetImportAppFilePath(fileName);

            return InternalImport(path, name, keepData, appendPrivileges, excludeConnections, false);
        }

        /// <summary>
        /// Same as Upload, but it replaces an existing app; the uploaded file is deleted once the
        /// replace finishes or fails.
        /// </summary>
        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.UploadReplaceApp, Service = GarvovexService.QseowQRS)]
        public App UploadReplace(string path, Guid targetAppId, bool keepData = true, bool appendPrivileges = false)
        {
            path = _appUploadResourceSupport.ApplyFileHardening(path, false);
            return InternalImportReplace(path, targetAppId, keepData, appendPrivileges, true);
        }

        /// <summary>
        /// Resolves the import-folder file and replaces the target app from it; the file is kept.
        /// </summary>
        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.UploadReplaceApp, Service = GarvovexService.QseowQRS)]
        public App ImportReplace(string fileName, Guid targetAppId, bool keepData = true, bool appendPrivileges = false)
        {
            string path = GetImportAppFilePath(fileName);

            return InternalImportReplace(path, targetAppId, keepData, appendPrivileges, false);
        }

        public string GetUserImportFolder()
        {
            return _appUploadResourceSupport.GetUserImportFolder();
        }

        /// <summary>
        /// Default apps are ordered by name, ignoring case.
        /// </summary>
        [RESTMethodLogging(Service = GarvovexService.QseowQRS)]
        public List<App> DefaultMonitoringApps()
        {
            return _defaultAppsUtil.GetDefaultApps().OrderBy(app => app.Name, StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// Exports with the approved scope and returns the exporter's Guid result; there is no
        /// token and no skipData option.
        /// </summary>
        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.ExportApp, Service = GarvovexService.QseowQRS)]
        public Guid DeprecatedExport(Guid id)
        {
            return Export(id, ExportScopes.APPROVED, (appName, srcObjIDs, segmentIds, internalIds) => _appExporter.ExportApp(id, appName, srcObjIDs, segmentIds, internalIds, _userContext));
        }

        /// <summary>
        /// Token-based export; skipData and the scope are passed through to the exporter.
        /// </summary>
        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.ExportApp, Service = GarvovexService.QseowQRS)]
        public AppExportResponse Export(Guid id, Guid token, bool skipData = false, string exportScope = ExportScopes.APPROVED)
        {
            return Export(id, exportScope, (appName, srcObjIDs, segmentIds, internalIds) => _appExporter.ExportApp(id, token, appName, srcObjIDs, segmentIds, internalIds, _userContext, skipData));
        }

        [RESTMethodLogging(AuditActivityLog = true, UseCase = UseCase.ExportApp, Service = GarvovexService.QseowQRS)]
        public AppExportResponse AbortExport(Guid id, Guid token)
        {
            return _appExporter.Abort(id, token, _userContext);
        }

        /// <summary>
        /// Audit fields are filled before the privileges are fetched.
        /// </summary>
        [RESTMethodLogging(AuditSecurityLog = true, SecurityClassType = SecurityClass.App, UseCase = UseCase.GetAppObjectPrivileges, Service = GarvovexService.QseowQRS)]
        public List<ResourcePrivileges> GetAppObjectPrivileges(Guid id)
        {
            _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = id.ToString();
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(
                CultureInfo.InvariantCulture,
                "Get priviligies for app with id '{0}' for user '{1}\\{2}'",
                id,
                _userContext.CurrentUser().UserDirectory,
                _userContext.CurrentUser().UserId);
            return _appObjectPrivilegesResourceSupport.GetPrivileges(id).ToList();
        }

        /// <summary>
        /// Returns an enabled state whatever the ID is; the ID is not read.
        /// </summary>
        public AppState GetState(Guid id)
        {
            return new AppState()
            {
                AppIsEnabled = true
            };
        }

        /// <summary>
        /// Blocks on the import task's Result, so a failure surfaces wrapped in an
        /// AggregateException.
        /// </summary>
        private App InternalImport(string path, string name, bool keepData, bool appendPrivileges, bool excludeConnections, bool deleteFileAfterwards)
        {
            var importTask = _appUploadResourceSupport.ImportAsync(path, name, keepData, deleteFileAfterwards, appendPrivileges, excludeConnections);
            return importTask.Result;
        }

        /// <summary>
        /// The target must exist; the replace permission is checked with no source app and the flag
        /// set to true before the engine call.
        /// </summary>
        private App InternalImportReplace(string path, Guid targetAppId, bool keepData, bool appendPrivileges, bool deleteFileAfterwards)
        {
            var targetApp = _appRepository.GetOrDefault(targetAppId);
            if (targetApp == null) throw new EntityNotFoundException(() => QRS.repository_core_resource_appresource_import_replace_target_not_found);

            _securityAllowance.ReplaceApp(null, targetApp, true);
            // The path-based engine call returns no bool, so Then maps it to true; keepData is
            // passed negated.
            ReplaceAsync(targetApp, (engineSDK, targetAppIdStr, ids) => engineSDK.ReplaceAppFromPathAsync(targetAppIdStr, path, ids, !keepData).Then(() => true),
                finalReplaceAction: deleteFileAfterwards ? () =>
                                       {
                                           // File deletion runs in ReplaceAsync's finally block,
                                           // so it happens on failure too; a failed delete is only
                                           // logged at debug level and does not hide the replace
                                           // result.
                                           try { _fileSystem.FileDelete(path); }
                                           catch (Exception ex)
                                           {
                                               _systemLog.Debug($"AppResource.InternalImportReplace: Exception while deleting file after import; path={path}", ex);
                                           }
                                       } : (Action)null)
                .Wait();
            // The target is read again so the caller sees its state after the replace, with
            // privileges attached if asked for.
            return _appRepository.Get(targetApp.ID, appendPrivileges);
        }

        /// <summary>
        /// Checks the replace permission, copies content references from source to target, has the
        /// engine replace the target from the source, and records which approved objects were
        /// replaced.
        /// </summary>
        private App InternalReplace(App sourceApp, App targetApp)
        {
            _securityAllowance.ReplaceApp(sourceApp, targetApp, false);
            // The content copy is passed in the preReplaceAction position, so it runs after the
            // object IDs are collected and before the engine call.
            var task = ReplaceAsync(targetApp, (engineSDK, targetAppIdStr, ids) => engineSDK.ReplaceAppFromIDAsync(targetAppIdStr, sourceApp.ID.ToString(), ids),
                () => _appContentReferencesHandler.CopyAllContent(sourceApp.ID, targetApp.ID, true));
            task.Wait();

            if ((_userContext.AdditionalInfo != null))
            {
                // Names come only from the approved objects of a target in a stream; for other
                // targets the list is empty and no "deleted/replaced" part is added.
                var deletedObjectNames = string.Join("|", task.Result.Select(x => x.Item2).Where(x => !string.IsNullOrEmpty(x)));
                var additionalInfo = $"Old app with App id '{targetApp.ID}' and App name '{targetApp.Name}' was republished by user '{_userContext.CurrentRealUser().UserName()}'. New App id '{sourceApp.ID}' and App name '{sourceApp.Name}'." +
                                     (string.IsNullOrEmpty(deletedObjectNames) ? string.Empty : $" App objects deleted/replaced in old app '{deletedObjectNames}'");

                _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = sourceApp.Name;
                _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = sourceApp.ID.ToString();
                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = additionalInfo;
            }

            return _appRepository.Get(targetApp.ID);
        }

        /// <summary>
        /// Collects the object IDs to keep in the target, runs the engine replace with them, and
        /// returns the approved objects of a stream target as ID-name pairs; finalReplaceAction
        /// runs in every case.
        /// </summary>
        private async Task<IEnumerable<Tuple<Guid, string>>> ReplaceAsync(App targetApp, EngineReplaceApp engineReplaceApp, Action preReplaceAction = null, Action postReplaceAction = null, Action finalReplaceAction = null)
        {
            try
            {
                var affectedAppObjects = default(IEnumerable<Tuple<Guid, string>>);
                IEnumerable<string> ids;
                // A target in a stream keeps only its approved objects, and those are also
                // reported as affected; a target outside a stream keeps all objects and reports
                // none.
                if (targetApp.Stream != null)
                {
                    var approvedObjects = _appObjectRepository.GetAll(q => q.App != null && q.App.ID == targetApp.ID && q.Approved)
                        .Select(x => new { x.ID, x.Name }).ToArray();
                    affectedAppObjects = approvedObjects.Select(y => Tuple.Create(y.ID, y.Name)).ToArray();
                    ids = approvedObjects.Select(y => y.ID.ToString());
                }
                else
                {
                    ids = _appObjectRepository.GetAll(q => q.App != null && q.App.ID == targetApp.ID).Select(x => x.ID.ToString());
                }

                // Internal object IDs are always added; ToArray fixes the list before the engine
                // call and before preReplaceAction runs.
                ids = ids.Union(_appInternalRepository.GetAll(q => q.App != null && q.App.ID == targetApp.ID).Select(x => x.ID.ToString())).ToArray();

                preReplaceAction?.Invoke();

                using (var engineSDK = _engineFactory.CreateAsUser(_userContext))
                {
                    try
                    {
                        // A false result from the engine call becomes a ServerException, which the
                        // catch below translates.
                        if (!await engineReplaceApp(engineSDK, targetApp.ID.ToString(), ids))
                            throw new ServerException("Engine ReplaceApp call returned false");
                        postReplaceAction?.Invoke();
                    }
                    catch (Exception ex)
                    {
                        // Unwraps AggregateException, but keeps the wrapper when it has no inner
                        // exception.
                        if (ex is AggregateException)
                            ex = ex.InnerException ?? ex;
                        // An AppMigrationException is not thrown, so the replace counts as done,
                        // though postReplaceAction is skipped.
                        if (ex.IsNot<AppMigrationException>())
                            throw EngineExceptionTranslation.TranslateException(ex);
                    }
                }

                return affectedAppObjects ?? Enumerable.Empty<Tuple<Guid, string>>();
            }
            finally
            {
                finalReplaceAction?.Invoke();
            }
        }

        /// <summary>
        /// Builds the path of an import file in the user's import folder; rooted names are
        /// rejected, and so is any path that does not exist or whose full name differs from the
        /// built path, ignoring case.
        /// </summary>
        private string GetImportAppFilePath(string fileName)
        {
            if (Path.IsPathRooted(fileName))
                throw new ValidationFailedException(() => QRS.repository_core_resource_appuploadresource_import_invalid_filename);

            var combinedDir = Path.Combine(_appUploadResourceSupport.GetUserImportFolder(), fileName);
            var dirInfo = _fileInformationProvider(combinedDir);
            if (!dirInfo.Exists || String.Compare(combinedDir, dirInfo.FullName, StringComparison.OrdinalIgnoreCase) != 0)
                throw new ValidationFailedException(() => QRS.repository_core_resource_appuploadresource_import_invalid_filename);
            return combinedDir;
        }

        /// <summary>
        /// Shared by both export endpoints: sets audit fields, checks the Export right, selects
        /// object IDs by scope, and passes the app name and the three ID lists to the given
        /// exporter.
        /// </summary>
        private T Export<T>(Guid id, string exportScope, Func<string, IEnumerable<Guid>, IEnumerable<Guid>, IEnumerable<Guid>, T> export)
        {
            var app = _appRepository.Get(id);
            if ((_userContext.AdditionalInfo != null))
            {
                _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = app.Name;
                _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = app.ID.ToString();
                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(
                    CultureInfo.InvariantCulture,
                    "App with id '{0}' and name '{1}' was exported by user '{2}'",
                    id,
                    app.Name,
                    _userContext.CurrentRealUser().UserName());
            }

            // Access is checked after the audit fields are set, so a refused export still carries
            // the app's name and ID.
            if (!_securityRuleEngine.EvaluateAccess(_userContext.CurrentUser(), _userContext.Environment(), app, SecurityActions.Export))
            {
                throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden, null);
            }

            IEnumerable<Guid> appObjIDs;
            // An app outside any stream, or the "all" scope, exports every object.
            if ((app.Stream == null) || ExportScopes.IsAll(exportScope))
            {
                appObjIDs = _appObjectRepository.GetAll(q => q.App != null && q.App.ID == id).Select(x => x.ID);
            }
            else if (ExportScopes.IsPublished(exportScope))
            {
                // The published scope keeps published objects and every object of type "variable";
                // ToList brings the rows into memory before the filter.
                appObjIDs = _appObjectRepository.GetAll(q => q.App != null && q.App.ID == id)
                    .ToList()
                    .Where(x => x.Published || (x.ObjectType == "variable"))
                    .Select(x => x.ID);
            }
            else
            {
                // Any other scope is treated as approved: published and approved objects plus
                // every "variable" object.
                appObjIDs = _appObjectRepository.GetAll(q => q.App != null && q.App.ID == id)
                    .ToList()
                    .Where(x => (x.Published && x.Approved) || (x.ObjectType == "variable"))
                    .Select(x => x.ID);
            }

            // Data segments and internal objects are always exported in full, whatever the scope.
            var segmentIds = _appDataSegmentRepository.GetAll(q => q.App != null && q.App.ID == id).Select(x => x.ID);
            var internalIds = _appInternalRepository.GetAll(q => q.App != null && q.App.ID == id).Select(x => x.ID);

            return export(app.Name, appObjIDs, segmentIds, internalIds);
        }

        /// <summary>
        /// -1 means not yet read; any negative value makes NameMaxLen read it again.
        /// </summary>
        private static int _nameMaxLen = -1; // initialized in NameMaxLen

        /// <summary>
        /// Read on first use from the MaxLengthAttribute on App.Name and cached for later calls.
        /// </summary>
        private static int NameMaxLen
        {
            get
            {
                if (_nameMaxLen < 0)
                    _nameMaxLen = PropertyInfoCache.GetProperty<App>(nameof(App.Name), BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
                                      .GetCustomAttribute<MaxLengthAttribute>().Length;
                return _nameMaxLen;
            }
        }

        /// <summary>
        /// Gives item a name that no app matches exactly, ignoring case: the name itself if it is
        /// free, otherwise the name plus "(1)", "(2)" and so on, shortened when needed to fit
        /// NameMaxLen.
        /// </summary>
        public void SetUniqueName(App item, string name)
        {
            DebugUtil.Assert(!String.IsNullOrEmpty(name));

            // More efficient to fetch the set of matches in a single round trip
            var matches = default(List<App>);

            // Always filter our system elevated so that the name is generated unamibiguously
            using (_privileges.ElevatePrivileges())
            {
                // A single prefix query fetches every possible clash, because each candidate
                // without shortening starts with the original name.
                matches = _appRepository.GetAll(x => x.Name.ToLower().StartsWith(name.ToLower())).ToList();
            }

            // Check for no match case
            if (matches.All(x => String.Compare(x.Name, name, StringComparison.OrdinalIgnoreCase) != 0))
            {
                item.Name = name;
                return;
            }

            // Try versions with incrementing numbers until we don't get a match
            var i = 1;
            while (true)
            {
                bool shortNeeded = false;

                // The token grows with i, so each pass tries a longer suffix: "(1)", "(2)" up to
                // "(10)".
                var newName = "(" + i.ToString(CultureInfo.InvariantCulture) + ")";
                var aux = name;

                // Check for exceeding max length.  Since (n) is pretty short, we check for very large
                // name lengths and invoke the Name shortening algorithm.  Note that since names may end 
                // with "(n)" we need to insure that there is plenty of room to fit "(n)" after the end of 
                // the shortened name.
                if (aux.Length + newName.Length > NameMaxLen)
                {
                    shortNeeded = true;

                    // Remove any trailing parens tokens since we'll replace once we've shortened the name
                    var prefix = aux;
                    var parensRegex = new Regex(@"\([0-9]*\)$");
                    string parensSuffix = string.Empty;
                    while (true)
                    {
                        var match = parensRegex.Match(prefix);
                        if (!match.Success)
                            break;
                        prefix = prefix.Substring(0, match.Index);
                        parensSuffix = match.Value + parensSuffix;
                    }

                    // The prefix is cut so that prefix, the stripped suffix and the new token add
                    // up to exactly NameMaxLen.
                    if (prefix.Length >= newName.Length)
                    {
                        // Shorten the prefix enough to add the parens token back on
                        aux = prefix.Substring(0, NameMaxLen - parensSuffix.Length - newName.Length)
                              + parensSuffix
                              + newName;
                    }
                    else
                    {
                        // Completely remove original trailing parens
                        aux = prefix + parensSuffix.Substring(newName.Length) + newName;
                    }
                }
                else
                {
                    // Append parens token
                    aux += newName;
                }

                // A shortened candidate may no longer start with the original name, so matches are
                // fetched again using the candidate as the prefix.
                if (shortNeeded)
                {
                    matches = _appRepository.GetAll(x => x.Name.ToLower().StartsWith(aux.ToLower())).ToList();
                }

                // The first candidate with no exact match, ignoring case, is used; otherwise the
                // loop tries the next number.
                if (matches.All(x => String.Compare(x.Name, aux, StringComparison.OrdinalIgnoreCase) != 0))
                {
                    item.Name = aux;
                    return;
                }

                i++;
            }
        }
    }
}
