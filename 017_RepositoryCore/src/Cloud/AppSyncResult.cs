/*
 * Outcome of uploading an app's data, keyed by the local app Guid.
 */
using System;

namespace Repository.Core.Cloud
{
    public class AppSyncResult
    {
        public Guid AppId;
        public bool Success;
        public string ErrorMessage;
    }
}
