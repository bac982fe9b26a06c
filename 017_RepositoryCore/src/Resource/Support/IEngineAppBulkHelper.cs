/*
 * An assembly-internal helper that applies an engine app bundle change either by copying into a
 * target app or in bulk to an app. It processes each kind of change for an App separately. Each
 * Process method takes that kind's change list and the set of operations allowed for the call.
 */
using Repository.Core.Util;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource.Support
{
    internal interface IEngineAppBulkHelper
    {
        EngineAppBundle Copy(EngineAppBundleChange appChange, Guid targetAppId);

        EngineAppBundle Bulk(EngineAppBundleChange appChange, Guid appId);

        /// <summary>
        /// Besides the list of objects, reports a Range through the out parameter addedObjectRange.
        /// </summary>
        List<AppObject> ProcessAppObjectChanges(App app,
            IList<EngineAppObjectChange> changes, HashSet<QOperationEnum> allowedOperations,
            bool useAppOwnerForAddOperations, out Range addedObjectRange);

        /// <summary>
        /// Only data connection changes take switchFileDataConnectionToFolder as well as the owner
        /// flag.
        /// </summary>
        List<DataConnection> ProcessDataConnectionChanges(App app,
            IList<EngineDataConnectionChange> changes, HashSet<QOperationEnum> allowedOperations,
            bool useAppOwnerForAddOperations, bool switchFileDataConnectionToFolder);

        List<AppDataSegment> ProcessAppDataSegmentChanges(App app,
          IList<EngineAppDataSegmentChange> changes, HashSet<QOperationEnum> allowedOperations,
          bool useAppOwnerForAddOperations);

        List<AppInternal> ProcessAppInternalChanges(App app,
         IList<EngineAppInternalChange> changes, HashSet<QOperationEnum> allowedOperations,
         bool useAppOwnerForAddOperations);

        /// <summary>
        /// Static content changes return nothing and take no owner flag, but they take a log
        /// endpoint string.
        /// </summary>
        void ProcessStaticContentChanges(App app,
          IList<EngineStaticContentChange> changes, HashSet<QOperationEnum> allowedOperations, string logEndpoint);
    }
}
