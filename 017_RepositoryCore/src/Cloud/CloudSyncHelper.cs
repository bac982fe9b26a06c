/*
 * Runs app operations against the cloud service: listing apps, creating an app, uploading an app's
 * file and deleting an app. Each method joins the base URL and path with BuildUrl and sends the
 * request through the injected client, which adds the Hawk signature. A non-success status is
 * logged as a warning. The central node's ID from system information tags both the list query and
 * each new app. The Id on a CloudAppEntity is what AddUpdateAppData and DeleteApp put in their
 * URLs, so those entities come from CreateApp or GetApps.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;

namespace Repository.Core.Cloud
{
    public class CloudSyncHelper : ICloudSyncHelper
    {
        private readonly IHttpCloudSyncClient _syncClient;
        private readonly ISystemInformation _systemInformation;
        private readonly IFileSystem _fileSystem;
        private readonly IQSLog _logger;

        public CloudSyncHelper(IHttpCloudSyncClient syncClient, ISystemInformation systemInformation, IFileSystem fileSystem, IQSLogManager logManager)
        {
            _syncClient = syncClient;
            _systemInformation = systemInformation;
            _fileSystem = fileSystem;
            _logger = logManager.GetLogger(Facility.Script, GetType());
        }

        public IList<CloudAppEntity> GetApps(string baseUrl, string path, HawkCredential credentials)
        {
            var serverId = _systemInformation.CentralNode.ID;
            var headers = new NameValueCollection();
            // Only this node's apps are requested with ?serverID=<guid>, and the client later
            // appends feature=ent-connect.
            var queryParams = new NameValueCollection {{"serverID", serverId.ToString()}};

            var url = BuildUrl(baseUrl, path);
            var response = _syncClient.GetRest(url, credentials, headers, queryParams);

            if (!response.IsSuccessStatusCode)
            {
                _logger.WarnFormat("Could not retrieve app list from Garvovex Cloud, statusCode={0}, reason='{1}'",
                    response.StatusCode, response.ReasonPhrase);
            }

            // The body is parsed whatever the status; a null JSON result falls back to an empty
            // container whose Data is null, so callers can receive null.
            var result = JsonConvert.DeserializeObject<CloudAppEntityListContainer>(response.Content.ReadAsStringAsync().Result);
            return (result ?? new CloudAppEntityListContainer()).Data;
        }

        public async Task<AppCreateResult> CreateApp(string baseUrl, string path, HawkCredential credentials, string appName, Guid appId)
        {
            var serverId = _systemInformation.CentralNode.ID;
            var revit = new CloudAppEntity
            {
                Title = appName,
                Source = new CloudSourceInfoEntity
                {
                    Id = appId,
                    ServerId = serverId
                }
            };

            // Newtonsoft honours the DataMember names, so the body is
            // {"title":…,"source":{"id":…,"serverID":…}}, with Id left out because
            // EmitDefaultValue is false.
            using (var content = new StringContent(JsonConvert.SerializeObject(revit), Encoding.UTF8, "application/json"))
            {
                var url = BuildUrl(baseUrl, path);
                var headers = new NameValueCollection() { { "publish", "true"} };
                var response = await _syncClient.PostRestAsync(url, credentials, content, null, headers);

                if (!response.IsSuccessStatusCode)
                {
                    _logger.WarnFormat("Could not create app in Garvovex Cloud, statusCode={0}, reason='{1}'",
                        response.StatusCode, response.ReasonPhrase);
                    // The reason phrase becomes the error message, and no entity is returned.
                    return new AppCreateResult() { Success = false, ErrorMessage = response.ReasonPhrase };
                }

                var jsonString = await response.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<CloudAppEntityContainer>(jsonString);
                return new AppCreateResult() { CreatedAppEntity = result.Data, Success = true };
            }
        }

        public async Task<AppSyncResult> AddUpdateAppData(string baseUrl, string path, HawkCredential credentials, CloudAppEntity appEntity, string appPath)
        {
            // The file stays open until the PUT completes, because both using blocks enclose the
            // await.
            using (var reader = _fileSystem.OpenRead(appPath, 8192))
            {
                using (var content = new StreamContent(reader.Stream, 65536))
                {
                    content.Headers.Add("Content-Type", "binary/octet-stream");
                    // The URL uses the cloud Id, not the local Guid: path "apps" and Id "a1" give
                    // "<base>/apps/a1/data".
                    var url = BuildUrl(baseUrl, path + "/" + appEntity.Id + "/data");
                    var response = await _syncClient.PutRestAsync(url, credentials, content);

                    if (!response.IsSuccessStatusCode)
                    {
                        _logger.WarnFormat("Could not update app in Garvovex Cloud, statusCode={0}, reason='{1}'",
                            response.StatusCode, response.ReasonPhrase);
                    }
                    // AppId reports the local source Guid so results map back to local apps;
                    // ErrorMessage is empty on success.
                    return new AppSyncResult()
                    {
                        AppId = appEntity.Source.Id,
                        ErrorMessage = response.IsSuccessStatusCode ? "" : response.ReasonPhrase,
                        Success = response.IsSuccessStatusCode
                    };
                }
            }
        }

        public async Task<bool> DeleteApp(string baseUrl, string path, HawkCredential credentials, CloudAppEntity appEntity)
        {
            // The URL targets "<path>/<cloud Id>", and the result only says whether the status was
            // a success code.
            var url = BuildUrl(baseUrl, path + "/" + appEntity.Id);
            var response = await _syncClient.DeleteRestAsync(url, credentials);
            if (!response.IsSuccessStatusCode)
            {
                _logger.WarnFormat("Could not delete app in Garvovex Cloud, statusCode={0}, reason='{1}'",
                    response.StatusCode, response.ReasonPhrase);
            }
            return response.IsSuccessStatusCode;
        }

        private string BuildUrl(string baseUrl, string path)
        {
            return baseUrl + (baseUrl.EndsWith("/") ? path : "/" + path);
        }
    }
}
