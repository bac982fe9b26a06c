/*
 * Starts or stops syncing of a single stream by ID, reporting the outcome as a bool, or stops all
 * syncing.
 */
using System;

namespace Repository.Core.Cloud
{
    public interface ICloudSyncManager
    {
        bool StartSyncStream(Guid streamId);
        bool StopSyncStream(Guid streamId);
        void StopSync();
    }
}
