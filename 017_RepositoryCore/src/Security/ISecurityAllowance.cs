/*
 * Pairs boolean checks for app, app object and system notification operations with IDisposable
 * methods that take the same arguments. A caller can ask whether an operation is allowed and,
 * separately, open a disposable scope for it.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Security
{
    public interface ISecurityAllowance
    {
        bool AllowDuplicateApp(App app);
        bool AllowPublishApp(App app, Stream stream);
        bool AllowUnpublishApps(IEnumerable<App> app);
        /// <summary>
        /// Moving an app between streams has only this check, and no IDisposable method below
        /// matches it.
        /// </summary>
        bool AllowMoveAppBetweenStreams(App app, Stream sourceStream, Stream targetStream);
        /// <summary>
        /// noSourceApp defaults to false here and in ReplaceApp below.
        /// </summary>
        bool AllowReplaceApp(App app, App appToReplace, bool noSourceApp = false);

        bool AllowPublishAppObjects(IEnumerable<AppObject> appObjects);
        bool AllowUnpublishAppObjects(IEnumerable<AppObject> appObjects);
        bool AllowApproveAppObjects(IEnumerable<AppObject> appObjects);
        bool AllowUnapproveAppObjects(IEnumerable<AppObject> appObjects);

        bool AllowTriggerSystemNotifications(IEnumerable<SystemNotification> systemNotifications);

        /// <summary>
        /// These IDisposable methods mirror the checks above one for one, except for the move
        /// between streams.
        /// </summary>
        IDisposable DuplicateApp(App app);

        IDisposable PublishApp(App app, Stream stream);

        IDisposable UnpublishApps(IEnumerable<App> apps);

        IDisposable ReplaceApp(App app, App appToReplace, bool noSourceApp = false);

        IDisposable PublishAppObjects(IEnumerable<AppObject> appObjects);

        IDisposable UnpublishAppObjects(IEnumerable<AppObject> appObjects);

        IDisposable ApproveAppObjects(IEnumerable<AppObject> appObjects);

        IDisposable UnapproveAppObjects(IEnumerable<AppObject> appObjects);

        IDisposable TriggerSystemNotifications(IEnumerable<SystemNotification> systemNotifications);
    }
}
