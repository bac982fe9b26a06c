/*
 * Gathers the IDs of an app's source objects, data segments and internal records for export. Each
 * method runs a repository query inside an elevated work scope, assigns the result to a captured
 * local and returns that local afterwards.
 */
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.Cloud
{
    public class CloudAppExportHelper : ICloudAppExportHelper
    {
        /// <summary>
        /// Scope whose WorkElevated runs each repository query below.
        /// </summary>
        private readonly ISecurityWorkScope _securityWorkScope;

        public CloudAppExportHelper(ISecurityWorkScope securityWorkScope)
        {
            _securityWorkScope = securityWorkScope;
        }

        public IEnumerable<Guid> GetSourceObjectIds(App app)
        {
            // Filled inside the callback.
            IList<Guid> sourceObjectIds = null;

            _securityWorkScope.WorkElevated<IModelRepository<AppObject>>(appObjectRepository =>
                {
                    // With a stream, only objects that are both published and approved, or of type
                    // "variable", are kept. For example, an unapproved published object is
                    // skipped, while an unapproved variable is included.
                    if (app.Stream != null)
                        sourceObjectIds = appObjectRepository.GetAll(x => x.App != null && x.App.ID == app.ID && (x.Published && x.Approved || x.ObjectType == "variable")).Select(x => x.ID).ToList();
                    else                       
                        sourceObjectIds = appObjectRepository.GetAll(x => x.App != null && x.App.ID == app.ID).Select(x => x.ID).ToList();
                });

            return sourceObjectIds;
        }

        public IEnumerable<Guid> GetSegmentIds(App app)
        {
            IList<Guid> appDataSegmentsIds = null;

            // Same pattern, with no publish filter.
            _securityWorkScope.WorkElevated<IModelRepository<AppDataSegment>>(appDataSegmentRepository =>
                appDataSegmentsIds = appDataSegmentRepository.GetAll(x => x.App != null && x.App.ID == app.ID).Select(x => x.ID).ToList());

            return appDataSegmentsIds;
        }

        public IEnumerable<Guid> GetInternalIds(App app)
        {
            IList<Guid> appInternalIds = null;

            _securityWorkScope.WorkElevated<IModelRepository<AppInternal>>(appInternalRepository =>
                appInternalIds = appInternalRepository.GetAll(x => x.App != null && x.App.ID == app.ID).Select(x => x.ID).ToList());

            return appInternalIds;
        }
    }
}
