/*
 * Returns GUID sets for an App: its source object IDs, segment IDs and internal IDs.
 */
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Cloud
{
    public interface ICloudAppExportHelper
    {
        IEnumerable<Guid> GetSourceObjectIds(App app);
        IEnumerable<Guid> GetSegmentIds(App app);
        IEnumerable<Guid> GetInternalIds(App app);
    }
}
