/*
 * Sends freshly generated certificate packages to remote nodes that are waiting for them.
 * DistributeCertAsync sends two probes to each given URI in parallel: a setup ping over plain HTTP
 * on port 4444 and an SSL ping over HTTPS on port 4242. It then blocks on a ManualResetEvent until
 * every probe has answered. It drops the nodes that already answer over HTTPS. For each remaining
 * DNS host it builds a password-protected CertPackage through ISecuritySetup and posts it to the
 * node's distribution endpoint on the configured port. It blocks again until all posts report,
 * then hands only the successful services to the callback on the calling thread.
 * DistributeException reports unreachable nodes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Communication.Security.Certificates;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.Common.Security.Certificates;
using Garvovex.Sense.Logging;
using CertPackageData = Garvovex.Sense.Common.Security.Certificates.CertPackage.Data;
using Garvovex.Sense.Common;
using Repository.Localization;
using Garvovex.Sense.Common.Exceptions;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Net;


namespace Repository.Core.Certificates
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class DistributeException : BackendException
    {
        public DistributeException() { }

        public DistributeException(Expression<Func<string>> localizedMessage, object dataObject = null) :
            base(localizedMessage, dataObject) { }

        public DistributeException(LocalizedResource localizedMessage, object dataObject = null) :
            base(localizedMessage, dataObject) { }

        public DistributeException(Expression<Func<string>> localizedMessage, Exception innerException, object dataObject = null) :
            base(localizedMessage, innerException, dataObject) { }

        public DistributeException(LocalizedResource localizedMessage, Exception innerException, object dataObject = null) : 
            base(localizedMessage, innerException, dataObject) { }

        protected DistributeException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Makes this exception map to HTTP 400 unless another status is set.
        /// </summary>
        protected override HttpStatusCode DefaultStatusCode
        {
            get { return HttpStatusCode.BadRequest; }
        }
    }

    public class SecurityDistributor : ISecurityDistributor
    {
        /// <summary>
        /// Type used as the logger's source, resolved once per process.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly IDnsHandler _dnsHandler;
        private readonly ICertSetup _certSetup;
        private readonly IQSLog _log;
        /// <summary>
        /// Port used only for posting packages. The probes use their own fixed ports in SetupPing
        /// and RemoteRepositoryHasHttps.
        /// </summary>
        private readonly int _port;
        private readonly IBaseRESTClientFactory _restClientFactory;
        private readonly ISecuritySetup _securitySetup;
        /// <summary>
        /// Factory that turns export data into a CertPackage. BuildHostsWithDuePackages uses it for
        /// each remote host.
        /// </summary>
        private readonly Func<CertPackageData, CertPackage> _newCertPackage;

        public SecurityDistributor(int port,
            IBaseRESTClientFactory restClientFactory,
            IQSLogManager logManager,
            IDnsHandler dnsHandler,
            ICertSetup certSetup,
            ISecuritySetup securitySetup,
            Func<CertPackageData, CertPackage> newCertPackage)
        {
            _port = port;
            _restClientFactory = restClientFactory;
            _dnsHandler = dnsHandler;
            _certSetup = certSetup;
            _securitySetup = securitySetup;
            _newCertPackage = newCertPackage;
            _log = logManager.GetLogger(Facility.CertificateDistribution, _declaringType);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public void DistributeCertAsync(List<Uri> uris, string password,
            Action<IEnumerable<Uri>> completedCallback, bool includePrivateKeyForRootCert = false)
        {
            // Maps each node that answered the setup ping to its DnsSafeHost. That host name later
            // serves as the key to find the node's package.
            IDictionary<Uri, string> machinesToDistributeTo = new Dictionary<Uri, string>();
            IDictionary<Uri, bool> nodesWithHttps = new Dictionary<Uri, bool>();

            // Each URI triggers two callbacks, one per probe. With 3 URIs the counter starts at 6,
            // and the sixth decrement to zero releases the wait.
            int runningPingTasks = (uris.Count) * 2;
            using (ManualResetEvent mre = new ManualResetEvent(false))
            {
                uris.ForEach(host =>
                {
                    SetupPing(host, pong =>
                    {
                        if (pong)
                        {
                            lock (machinesToDistributeTo) machinesToDistributeTo.Add(host, host.DnsSafeHost);
                        }

                        if (Interlocked.Decrement(ref runningPingTasks) == 0)
                        {
                            mre.Set();
                        }
                    });

                    RemoteRepositoryHasHttps(host, hasHttps =>
                    {
                        if(hasHttps)
                        {
                            lock (nodesWithHttps) nodesWithHttps.Add(host, true);
                        }

                        if(Interlocked.Decrement(ref runningPingTasks) == 0)
                        {
                            mre.Set();
                        }
                    });
                });
                // With an empty list no callback would ever set the event, so the wait is skipped.
                if (uris.Count > 0) mre.WaitOne();
            }

            //If a node already answers over https, remove the distribution request
            foreach (var node in machinesToDistributeTo.ToList())
            {
                var key = node.Key;
                // A node that already has HTTPS gets no package, even if it answered the setup
                // ping.
                if (nodesWithHttps.ContainsKey(key)) machinesToDistributeTo.Remove(key);
            }

            // No node needs a distribution; fail if some node is not reachable.
            if(machinesToDistributeTo.Count == 0)
            {
                // With nothing left to send, any URI without an HTTPS answer counts as
                // unreachable. For example, with A answering HTTPS and B answering neither probe,
                // 1 < 2 and the exception names B.
                if(nodesWithHttps.Count < uris.Count)
                {
                    var unReachableHosts = string.Join(", ", uris.Except(nodesWithHttps.Keys));
                    throw new DistributeException(new LocalizedResource(
                        () => QRS.repository_core_certificates_securitydistributor_remotehost_not_reachable, unReachableHosts), null);
                }

                //complete action if no one needs the certificates
                completedCallback(new Uri[] { });
                // Everything is already on HTTPS, so the callback receives an empty list and
                // nothing is generated.
                return;
            }

            // The result is keyed by DNS host name, which matches the values of
            // machinesToDistributeTo.
            var hostsWithDuePackages = BuildHostsWithDuePackages(password, machinesToDistributeTo, includePrivateKeyForRootCert);
            IList<Uri> updatedServices = new List<Uri>();

            // Counts one pending post per remaining machine. Each send callback decrements it.
            var runningTasks = machinesToDistributeTo.Count;
            using (ManualResetEvent mre = new ManualResetEvent(false))
            {
                foreach (var machine in machinesToDistributeTo)
                {
                    var service = machine.Key;
                    var dnsHostname = machine.Value;
                    if (hostsWithDuePackages.ContainsKey(dnsHostname))
                    {
                        // Sends the export data of that host's package. The callback records the
                        // service only when the post succeeded.
                        TrySendAsync(service, hostsWithDuePackages[dnsHostname].CertData, result =>
                        {
                            if (result) lock (updatedServices) updatedServices.Add(service);

                            if (Interlocked.Decrement(ref runningTasks) == 0)
                            {
                                mre.Set();
                            }
                        });
                    }
                }

                mre.WaitOne();
            }

            // Only services whose post succeeded are passed on. Failed or skipped nodes are left
            // out.
            completedCallback(updatedServices);
        }

        private IDictionary<string, CertPackage> BuildHostsWithDuePackages(
            string password,
            IDictionary<Uri, string> remoteMachineNames,
            bool includePrivateKeyForRootCert)
        {
            var dnsHostList = remoteMachineNames.Values.ToList();

            // Every package carries the same local root certificate and service cluster
            // certificate. Only the client and service certificate pair differs per host.
            var rootCert = _certSetup.RootContainer.Certificate;
            // Produces one client and service certificate pair per DNS host name passed in.
            var remoteIdsToCertPairsMap = _securitySetup.GenerateNewSecuritySetup(dnsHostList);
            var certPackages = new Dictionary<string, CertPackage>();
            foreach (var idToPair in remoteIdsToCertPairsMap)
            {
                var remoteId = idToPair.Key;
                var certPair = idToPair.Value;
                // The password protects the exported package. The flag decides whether the root
                // certificate's private key is exported with it, and the log line below records
                // that choice.
                var certData = _newCertPackage(new CertPackage.Data(password, rootCert,
                        certPair.ClientCert, certPair.ServiceCert, _certSetup.ServiceClusterContainer.Certificate, includePrivateKeyForRootCert));
                certPackages.Add(remoteId, certData);
                _log.Info(
                    $"CertPackageData exported for host {remoteId}. Root certificate private key included: {includePrivateKeyForRootCert}");
            }
            return certPackages;
        }

        private void SetupPing(Uri uri, Action<bool> completedCallback)
        {
            // The generic type is inferred as bool from the callback, so the remote answer is
            // deserialized as a bool.
            Call(uri, 4444, false, "setup/certificatedistribution/ping", completedCallback);
        }
        private void RemoteRepositoryHasHttps(Uri uri, Action<bool> completedCallback)
        {
            Call<string>(uri, 4242, true, "ssl/ping", pingReturnValue =>
            {
                // A failed call yields null, so errors and empty answers both count as "no HTTPS".
                var remoteRepositoryHasHttps = !string.IsNullOrEmpty(pingReturnValue);
                completedCallback.Invoke(remoteRepositoryHasHttps);
            });
        }

        private void Call<T>(Uri service, int port, bool useSSL, string path, Action<T> completedCallback)
        {
            var hostName = _dnsHandler.FindDnsMachineFor(service);
            service = new UriBuilder(
                "http" + (useSSL ? "s" : ""),
                hostName,
                port
            ).Uri;
            var client = _restClientFactory.CreateAnonymous(service);

            client.GetAsync(path, response =>
            {
                using (var reader = new StreamReader(response.ResponseStream))
                {
                    // The response body is deserialized into T before the callback runs. The
                    // reader is disposed once the callback returns.
                    var res = (T)client.Deserialize(reader.ReadToEnd(), typeof(T));
                    _log.Info(() => $"Call to <{service}> at {path} resulted in {res}");
                    completedCallback(res);
                }
            }, exception =>
            {
                _log.Error($"When trying to reach <{service}> at {path}", exception);

                // On any error the callback gets default(T), which is false for bool and null for
                // string, so a failed probe counts as a negative answer.
                completedCallback(default(T));
            });
        }
        private void TrySendAsync(Uri service, CertPackageData cert, Action<bool> completedCallback)
        {
            try
            {
                // Failures in DNS lookup, URI building or client creation are caught below and
                // reported as false. The POST's own success and failure map to true and false.
                var dnsName = _dnsHandler.FindDnsMachineFor(service);
                var uri = new UriBuilder("http", dnsName, _port).Uri;
                IBaseRESTClient client = _restClientFactory.CreateAnonymous(uri);

                client.PostAsync("setup/certificatedistribution", cert, result => completedCallback(true),
                    ex => completedCallback(false));
            }
            catch (Exception ex)
            {
                _log.Error($"When trying to distribute generated certificate package to {service}", ex);
                completedCallback(false);
            }
        }
    }
}
