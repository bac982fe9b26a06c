/*
 * Lists, creates, updates and deletes cloud apps at a base URL and path using Hawk credentials.
 * GetApps is blocking; the other three return Tasks.
 */
using System;
using System.Threading.Tasks;

namespace Repository.Core.Cloud
{
    public interface ICloudSyncHelper
    {
        System.Collections.Generic.IList<CloudAppEntity> GetApps(string baseUrl, string path, HawkCredential credentials);
        Task<AppCreateResult> CreateApp(string baseUrl, string path, HawkCredential credentials, string appName, Guid appId);
        Task<AppSyncResult> AddUpdateAppData(string baseUrl, string path, HawkCredential credentials, CloudAppEntity appEntity, string appPath);
        Task<bool> DeleteApp(string baseUrl, string path, HawkCredential credentials, CloudAppEntity appEntity);
    }
}
