/*
 * Decides whether the current user may duplicate, publish, unpublish, move or replace apps,
 * publish, unpublish, approve or unapprove app objects, or trigger system notifications, by asking
 * the security rule engine about each affected resource. Each Allow method first reads the current
 * user and environment from the context provider. It returns true without any rule check when
 * security is disabled. Each matching action method calls its Allow method and throws a localized
 * SecurityException on refusal. Otherwise it returns a scope that marks the user context with the
 * action until the caller disposes it, so callers wrap the real operation in a using block.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Exceptions;

using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Localization;


namespace Repository.Core.Security
{
    public class SecurityAllowance : ISecurityAllowance
    {
        /// <summary>
        /// Called afresh in every method, so no user context is held between calls.
        /// </summary>
        private readonly Func<IUserContext> _userContextProvider;
        private readonly ISecurityRuleEngine _securityRuleEngine;
        private readonly INodeConfig _nodeConfig;

        public SecurityAllowance(
            Func<IUserContext> userContextProvider,
            ISecurityRuleEngine securityRuleEngine,
            INodeConfig nodeConfig)
        {
            _userContextProvider = userContextProvider;
            _securityRuleEngine = securityRuleEngine;
            _nodeConfig = nodeConfig;
        }

        public bool AllowDuplicateApp(App app)
        {
            var currentUser = _userContextProvider().CurrentUser();
            var currentEnvironment = _userContextProvider().Environment();

            // Special situation running Repository without environment and default security rules and certificate auth.
            if (IsSecurityDisabled(currentUser))
            {
                return true;
            }

            // Duplicating is a single Duplicate check on the app; no stream is involved.
            return _securityRuleEngine.EvaluateAccess(currentUser, currentEnvironment, app,
                SecurityActions.Duplicate);
        }

        public bool AllowPublishApp(App app, Stream stream)
        {
            var currentUser = _userContextProvider().CurrentUser();
            var currentEnvironment = _userContextProvider().Environment();

            // Special situation running Repository without environment and default security rules and certificate auth.
            if (IsSecurityDisabled(currentUser))
            {
                return true;
            }

            // Publishing needs Publish on both the target stream and the app. Because &&
            // short-circuits, the app is evaluated only when the stream check passes.
            return _securityRuleEngine.EvaluateAccess(currentUser, currentEnvironment, stream,
                    SecurityActions.Publish) &&
                _securityRuleEngine.EvaluateAccess(currentUser, currentEnvironment, app, SecurityActions.Publish);
        }

        public bool AllowUnpublishApps(IEnumerable<App> apps)
        {
            var currentUser = _userContextProvider().CurrentUser();
            var currentEnvironment = _userContextProvider().Environment();

            // Special situation running Repository without environment and default security rules and certificate auth.
            if (IsSecurityDisabled(currentUser))
            {
                return true;
            }

            // Every app must pass. The loop returns false at the first refusal, and an empty
            // sequence yields true.
            foreach (var app in apps)
            {
                // An app with no stream is checked on its own; an app already in a stream also
                // needs Publish on that stream.
                if (!_securityRuleEngine.EvaluateAccess(currentUser, currentEnvironment, app,
                        SecurityActions.Publish) ||
                    (app.Stream != null && !_securityRuleEngine.EvaluateAccess(currentUser, currentEnvironment,
                        app.Stream, SecurityActions.Publish)))
                {
                    return false;
                }
            }

            return true;
        }

        public bool AllowMoveAppBetweenStreams(App app, Stream sourceStream, Stream targetStream)
        {

            var currentUser = _userContextProvider().CurrentUser();
            var currentEnvironment = _userContextProvider().Environment();

            // Special situation running Repository without environment and default security rules and certificate auth.
            if (IsSecurityDisabled(currentUser))
            {
                return true;
            }

            // Moving needs Publish on the app and on both streams, evaluated in that order and
            // stopping at the first refusal.
            return
                _securityRuleEngine.EvaluateAccess(currentUser, currentEnvironment, app,
                    SecurityActions.Publish) &&
                _securityRuleEngine.EvaluateAccess(currentUser, currentEnvironment, sourceStream,
                    SecurityActions.Publish) &&
                _securityRuleEngine.EvaluateAccess(currentUser, currentEnvironment, targetStream,
                    SecurityActions.Publish);
        }

        public bool AllowReplaceApp(App app, App appToReplace, bool noSourceApp = false)
        {
            var currentUser = _userContextProvider().CurrentUser();
            var currentEnvironment = _userContextProvider().Environment();

            // Special situation running Repository without environment and default security rules and certificate auth.
            if (IsSecurityDisabled(currentUser))
            {
                return true;
            }

            // Hack to handle case which cannot be solved with current rule engine and QRS api.
            // Currently it is not possible to evaluate "SecurityActions.Publish" access "within" a app. This is needed
            // to be able to check permission to republish an app.
            // The workaround is to check if someone has "Publish" on "/qrs/stream/...." and "Update" on app.
            if (appToReplace.Stream != null)
            {
                // When the target app is in a stream, the user must first hold Publish on that
                // stream.
                if (!_securityRuleEngine.EvaluateAccess(currentUser, currentEnvironment, appToReplace.Stream,
                    SecurityActions.Publish))
                {
                    return false;
                }

                // Setting noSourceApp skips the Publish check on app, leaving only the stream
                // check and the Update check below.
                if (!noSourceApp &&
                    !_securityRuleEngine.EvaluateAccess(currentUser, currentEnvironment, app, SecurityActions.Publish))
                {
                    return false;
                }
            }

            // Reached when appToReplace is unpublished, or after the stream checks pass; every
            // allowed replace needs Update on the app being replaced. Example: replacing an
            // unpublished app checks only Update.
            return _securityRuleEngine.EvaluateAccess(currentUser, currentEnvironment, appToReplace,
                SecurityActions.Update);
        }

        public bool AllowPublishAppObjects(IEnumerable<AppObject> appObjects)
        {

            var currentUser = _userContextProvider().CurrentUser();
            var currentEnvironment = _userContextProvider().Environment();

            // Special situation running Repository without environment and default security rules and certificate auth.
            if (IsSecurityDisabled(currentUser))
            {
                return true;
            }

            foreach (var appObject in appObjects)
            {
                // Same all-or-nothing loop as for apps, with Publish on each object; an empty
                // sequence is allowed.
                if (!_securityRuleEngine.EvaluateAccess(currentUser, currentEnvironment, appObject,
                    SecurityActions.Publish))
                {
                    return false;
                }
            }

            return true;
        }

        public bool AllowUnpublishAppObjects(IEnumerable<AppObject> appObjects)
        {
            // Unpublishing reuses the Publish check, so one grant allows both directions.
            return AllowPublishAppObjects(appObjects);
        }

        public bool AllowApproveAppObjects(IEnumerable<AppObject> appObjects)
        {

            var currentUser = _userContextProvider().CurrentUser();
            var currentEnvironment = _userContextProvider().Environment();

            // Special situation running Repository without environment and default security rules and certificate auth.
            if (IsSecurityDisabled(currentUser))
            {
                return true;
            }

            foreach (var appObject in appObjects)
            {
                // Each object needs Approve; the loop stops at the first refusal.
                if (!_securityRuleEngine.EvaluateAccess(currentUser, currentEnvironment, appObject,
                    SecurityActions.Approve))
                {
                    return false;
                }
            }

            return true;
        }

        public bool AllowUnapproveAppObjects(IEnumerable<AppObject> appObjects)
        {
            // Unapproving reuses the Approve check.
            return AllowApproveAppObjects(appObjects);
        }

        public bool AllowTriggerSystemNotifications(IEnumerable<SystemNotification> systemNotifications)
        {
            var currentUser = _userContextProvider().CurrentUser();
            var currentEnvironment = _userContextProvider().Environment();

            if (IsSecurityDisabled(currentUser))
            {
                return true;
            }

            // All stops at the first notification refused Create, and it returns true for an empty
            // sequence.
            return systemNotifications.All(systemNotification => _securityRuleEngine.EvaluateAccess(
                currentUser, currentEnvironment, systemNotification, SecurityActions.Create));
        }

        private bool IsSecurityDisabled(User user)
        {
            // True when the current user is the disabled user or the node runs with rule-engine
            // access control switched off; either one bypasses every check in this class.
            return user.IsDisabledUser() || _nodeConfig.CommandLine.RuleEngineNoAccessControl;
        }

        public IDisposable DuplicateApp(App app)
        {
            if (!AllowDuplicateApp(app))
            {
                throw new SecurityException(new LocalizedResource(
                    () => QRS.repository_core_resource_appresource_makecopy_duplicate_forbidden));
            }

            // Created only after the check passes; disposing it puts back the user's previous
            // action flags.
            return new InternalUpdateUserContext(_userContextProvider(), UserActions.DuplicateApp);
        }

        public IDisposable PublishApp(App app, Stream stream)
        {
            if (!AllowPublishApp(app, stream))
            {
                throw new SecurityException(new LocalizedResource(
                    () => QRS.repository_core_repository_apprepository_update_publish_forbidden));
            }

            return new InternalUpdateUserContext(_userContextProvider(), UserActions.PublishApp);
        }

        public IDisposable UnpublishApps(IEnumerable<App> apps)
        {
            if (!AllowUnpublishApps(apps))
            {
                throw new SecurityException(new LocalizedResource(
                    () => QRS.repository_core_repository_apprepository_update_unpublish_forbidden));
            }

            return new InternalUpdateUserContext(_userContextProvider(), UserActions.UnpublishApp);
        }

        public IDisposable ReplaceApp(App app, App appToReplace, bool noSourceApp = false)
        {
            if (!AllowReplaceApp(app, appToReplace, noSourceApp))
            {
                // The message depends on the target: an unpublished appToReplace gets the
                // republish message, and one in a stream gets the replace message.
                throw new SecurityException(new LocalizedResource(() => appToReplace.Stream == null
                    ? QRS.repository_core_resource_appresource_republish_forbidden
                    : QRS.repository_core_resource_appresource_replace_forbidden));
            }

            return new InternalUpdateUserContext(_userContextProvider(), UserActions.ReplaceApp);
        }

        public IDisposable PublishAppObjects(IEnumerable<AppObject> appObjects)
        {
            if (!AllowPublishAppObjects(appObjects))
            {
                throw new SecurityException(new LocalizedResource(
                    () => QRS.repository_core_repository_appobjectrepository_update_publish_forbidden));
            }

            return new InternalUpdateUserContext(_userContextProvider(), UserActions.PublishAppObject);
        }

        public IDisposable UnpublishAppObjects(IEnumerable<AppObject> appObjects)
        {
            // The check is the Publish rule via AllowUnpublishAppObjects, but the refusal message
            // and the recorded action are the unpublish ones.
            if (!AllowUnpublishAppObjects(appObjects))
            {
                throw new SecurityException(new LocalizedResource(
                    () => QRS.repository_core_resource_appobjectresource_unpublish_forbidden));
            }

            return new InternalUpdateUserContext(_userContextProvider(), UserActions.UnpublishAppObject);
        }

        public IDisposable ApproveAppObjects(IEnumerable<AppObject> appObjects)
        {
            if (!AllowApproveAppObjects(appObjects))
            {
                throw new SecurityException(new LocalizedResource(() =>
                    QRS.repository_core_repository_appobjectrepository_update_approve_forbidden));
            }

            return new InternalUpdateUserContext(_userContextProvider(), UserActions.ApproveAppObject);
        }

        public IDisposable UnapproveAppObjects(IEnumerable<AppObject> appObjects)
        {
            // The check is the Approve rule, while the message and the recorded action are the
            // unapprove ones.
            if (!AllowUnapproveAppObjects(appObjects))
            {
                throw new SecurityException(new LocalizedResource(() =>
                    QRS.repository_core_repository_appobjectrepository_update_unapprove_forbidden));
            }

            return new InternalUpdateUserContext(_userContextProvider(), UserActions.UnapproveAppObject);
        }

        public IDisposable TriggerSystemNotifications(IEnumerable<SystemNotification> systemNotifications)
        {
            if (!AllowTriggerSystemNotifications(systemNotifications))
            {
                throw new SecurityException(
                    new LocalizedResource(() => QRS.repository_core_resource_systemnotificationresource_trigger_denied)
                );
            }

            return new InternalUpdateUserContext(_userContextProvider(), UserActions.TriggerSystemNotification);
        }

        /// <summary>
        /// Sets one action on a user context for the life of the scope and puts back the earlier
        /// value on Dispose.
        /// </summary>
        private sealed class InternalUpdateUserContext : IDisposable
        {
            private readonly IUserContext _userContext;

            private readonly UserActions _previousAction;

            public InternalUpdateUserContext(IUserContext userContext, UserActions action)
            {
                _userContext = userContext;
                // Snapshot of the action flags taken before Set, so Dispose can restore it.
                _previousAction = (UserActions)_userContext.UserActions;
                _userContext.UserActions.Set(action);
            }

            public void Dispose()
            {
                // Clears every flag set while the scope was open, including ones set elsewhere,
                // before restoring the snapshot. Nested scopes therefore restore correctly only
                // when disposed in reverse order of creation.
                _userContext.UserActions.ClearAll();
                _userContext.UserActions.Set(_previousAction);
            }
        }
    }
}
