/*
 * Polls the migration service for the current app migration hash and stores it in the system
 * information. Each run requests migrate/hash from the migration service on this node's host. An
 * OK response with a body is read as JSON with a value field; a non-blank value is stored and the
 * work unschedules itself so polling stops. A blank value or any other response leaves the work
 * scheduled for the next run, and exceptions caught around the request are logged as warnings
 * rather than propagated.
 */
using System;
using Newtonsoft.Json;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Communication.Security.Certificates;
using Garvovex.Sense.Logging;
using Repository.Core.BackgroundWork;


namespace Repository.Core.Status
{
    public class MigrationHashFetcher : BackgroundWorkBase
    {
        private readonly IWorkScope _workScope;
        private readonly IQSLog _log;
        private readonly ISystemInformation _systemInformation;

        public MigrationHashFetcher(IWorkScope workScope, ISystemInformation systemInformation, IQSLogManager logManager)
            : base("Migration Hash Fetcher")
        {
            _workScope = workScope;
            _systemInformation = systemInformation;
            _log = logManager.GetLogger(Facility.Common, GetType());
        }

        protected internal override void PerformExecution()
        {
            _workScope.Work<IBaseRESTClientFactory, IDnsHandler>((restClientFactory, dnsHandler) =>
            {
                Uri itemUri = null;
                const string requestUrl = "migrate/hash";
                try
                {
                    itemUri = URLGenerator.GetDefaultServiceURL(ServiceType.MigrateServiceAPI, dnsHandler.FindDnsMachineForLocalhost());
                    _log.InfoFormat("Fetching app migration hash from migration service at: {0}/{1}", itemUri, requestUrl);
                    restClientFactory
                        .Create(itemUri, null)
                        .GetAsync(requestUrl,
                            response =>
                            {
                                if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK
                                    && response.GotStream)
                                {
                                    var hashResponse = new
                                    {
                                        value = ""
                                    };

                                    // The anonymous object only supplies the shape for
                                    // deserialization; the result's value comes from the response
                                    // body.
                                    var migrationResponse = JsonConvert.DeserializeAnonymousType(new System.IO.StreamReader(response.ResponseStream).ReadToEnd(), hashResponse);
                                    var migrationHash = migrationResponse.value;
                                    _log.InfoFormat("Successfully fetched app migration hash: {0}", migrationHash);
                                    if (string.IsNullOrWhiteSpace(migrationHash))
                                    {
                                        return;
                                    }
                                    _systemInformation.AppMigrationHash = migrationHash;
                                    Unschedule();
                                }
                            },
                            exception =>
                            {
                                throw exception;
                            });
                }
                catch (Exception e)
                {
                    // The URL is reported as unknown when the failure happened before the service
                    // address was resolved.
                    var itemUrl = itemUri != null ? itemUri + "/" + requestUrl : "unknown";
                    _log.Warn("Exception encountered when fetching app migration hash from migration service at: " + itemUrl, e);
                }
            });
            // Each run counts as complete whatever the outcome; repetition comes from the periodic
            // schedule until Unschedule is called.
            IsComplete = true;
        }
    }
}
