/*
 * Performs the sync for one stream, identified by its GUID.
 */
using System;

namespace Repository.Core.Cloud
{
    public interface ICloudSyncWorker
    {
        void SyncStream(Guid streamId);
    }
}
