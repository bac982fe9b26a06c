/*
 * Reconciles the stored licenses with the license service. Initialize reads the seed data version
 * from the single system info record and stops if there is none. Otherwise, in one transaction, it
 * fetches the service's license and splits the stored licenses into signed-key ones and
 * Input-level LEF ones. It then deletes, posts or adds licenses so the store matches the service,
 * and reassigns all access types if anything changed. Service calls retry with no limit until a
 * listed status code comes back.
 */
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Licensing.Extensions;
using Repository.Core.Licensing.LicenseServer;
using Repository.Core.Repository.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Lef;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

namespace Repository.Core.Licensing
{
    public class LicensesInitializer : ILicensesInitializer
    {
        /// <summary>
        /// Seed data versions below this value mark stores that predate license persistence; only
        /// those stores may post a single stored signed key to the service.
        /// </summary>
        private const long LICENSE_SERVICE_INTRODUCED_PERSISTENCE = 201903131246;

        private readonly IModelRepository<License> _licenseRepository;
        private readonly IModelRepository<SystemInfo> _systemInfoRepository;
        private readonly IAccessTypeServiceAssigner _accessTypeServiceAssigner;
        private readonly ITransactionUtility _transactionUtility;
        private readonly ILicenseServiceClient _licenseServiceClient;
        private readonly ILefParser _lefParser;
        private readonly IQSLog _log;
        /// <summary>
        /// The pause between failed license service requests, read from the node configuration.
        /// </summary>
        private readonly TimeSpan _waitInterval;
        /// <summary>
        /// NotFound counts as an answer, so a service with no license still ends the retry loop.
        /// The caller treats a null overview as no license in the service.
        /// </summary>
        private readonly List<HttpStatusCode> _getLicenseOverviewValidHttpStatusCodes =
            new[]
            {
                HttpStatusCode.OK,
                HttpStatusCode.NotFound
            }.ToList();

        /// <summary>
        /// Setting a license counts as successful on OK or Created.
        /// </summary>
        private readonly List<HttpStatusCode> _setLicenseDefinitionValidHttpStatusCodes =
            new[]
            {
                HttpStatusCode.OK,
                HttpStatusCode.Created
            }.ToList();

        public LicensesInitializer(INodeConfig nodeConfiguration,
                                   IModelRepository<License> licenseRepository,
                                   IModelRepository<SystemInfo> systemInfoRepository,
                                   IAccessTypeServiceAssigner accessTypeServiceAssigner,
                                   ITransactionUtility transactionUtility,
                                   ILicenseServiceClient licenseServiceClient,
                                   ILefParser lefParser,
                                   IQSLogManager logManager)
        {
            _licenseRepository = licenseRepository;
            _systemInfoRepository = systemInfoRepository;
            _accessTypeServiceAssigner = accessTypeServiceAssigner;
            _transactionUtility = transactionUtility;
            _licenseServiceClient = licenseServiceClient;
            _lefParser = lefParser;
            _log = logManager.GetLogger(Facility.Repository, GetType());
            _waitInterval = nodeConfiguration.AppConfig.LicenseServiceInitializerRequestInterval;
        }

        public void Initialize()
        {
            // A missing system info record gives null, and the whole initialization is skipped.
            var oldSeedDataVersion = GetOldSeedDataVersion();

            if (oldSeedDataVersion == null) {
                return;
            }

            _transactionUtility.RunInTransaction(() => {
                var licenseOverview = GetLicenseServiceLicense();
                var existingLicenses = _licenseRepository.GetAll().ToList();
                var signedKeyLicenses = existingLicenses.Where(license => !license.IsLefLicense()).ToList();
                // LEF licenses at other product levels are never selected, so this method never
                // deletes them.
                var lefLicenses = existingLicenses.Where(license => license.IsLefLicense() && license.IsProductLevel(_lefParser, LicenseProductLevel.Input)).ToList();
                var requireLicenseServerMigration = oldSeedDataVersion < LICENSE_SERVICE_INTRODUCED_PERSISTENCE;
                var licensesChanged = false;

                // With no license in the service, the stored signed keys decide what happens; if
                // there are none, nothing changes and any LEF licenses stay.
                if (licenseOverview == null) {
                    if (!signedKeyLicenses.Any()) {
                        return;
                    }

                    // Only an old store with exactly one signed key is unambiguous, so that key is
                    // posted to the service and the Input-level LEF licenses are removed.
                    if (requireLicenseServerMigration && signedKeyLicenses.Count == 1) {
                        _log.Info("No license set in license service, but license entity exists. Previous version of licenses had no persistence, activating license service with persisted key.");
                        SetLicenseServiceLicense(signedKeyLicenses.First().Key);

                        if (lefLicenses.Any()) {
                            DeleteLefLicenses(lefLicenses);
                        }
                        _log.Info("License posted to License service");
                        licensesChanged = true;
                    } else if (signedKeyLicenses.Any()) {
                        _log.Info("No license set in license service. Multiple signed key license entity/entities exists. Not clear which one to use. Licenses will be removed, and a new license need to be added manually.");
                        DeleteSignedKeyLicenses(signedKeyLicenses);
                        DeleteLefLicenses(lefLicenses);
                        _log.Info("License entities removed");
                        licensesChanged = true;
                    }
                } else {
                    // Example: with stored keys A and B and service key B, B is kept and A is
                    // deleted. With service key C, there is no match, so A and B are both dangling
                    // and deleted, and C is added.
                    var matchingPersistedSignedKey = signedKeyLicenses.FirstOrDefault(license => license.Key.Equals(licenseOverview.LicenseKey));
                    // Dangling signed keys are the signed keys that are disjunctive to the license service signed key
                    var danglingSignedKeys = signedKeyLicenses.Where(license => !Equals(license, matchingPersistedSignedKey)).ToList();

                    // When the service holds a license, any Input-level LEF licenses are dropped.
                    if (lefLicenses.Any()) {
                        DeleteLefLicenses(lefLicenses);
                        licensesChanged = true;
                    }

                    if (danglingSignedKeys.Any()) {
                        DeleteSignedKeyLicenses(danglingSignedKeys);
                        licensesChanged = true;
                    }

                    // With no stored match, the service's license is stored with its license
                    // number as the serial and its key as the key.
                    if (matchingPersistedSignedKey == null) {
                        var newLicense = new License {
                            Serial = licenseOverview.LicenseNumber,
                            Key = licenseOverview.LicenseKey
                        };

                        newLicense.Identify();
                        _licenseRepository.Add(newLicense, false);
                        _log.Info("License from license service persisted.");
                        licensesChanged = true;
                    }
                }

                // Access types are reassigned only after a change, tagged with the initializer as
                // the assigning service.
                if (licensesChanged) {
                    _accessTypeServiceAssigner.UpdateAllAccessTypes(AccessTypeAssignmentService.LicenseServiceInitializer);
                }
            });
        }

        private void DeleteLefLicenses(List<License> licenses)
        {
            _licenseRepository.DeleteMany(licenses);
            _log.Info(Format.AsInvariant($"Redundant LEF license deleted. Serials: {string.Join(" ,", licenses.Select(license => license.Serial))}"));
        }

        private void DeleteSignedKeyLicenses(List<License> licenses)
        {
            _licenseRepository.DeleteMany(licenses);
            _log.Info(Format.AsInvariant($"Redundant signed key licenses deleted. License numbers: {string.Join(" ,", licenses.Select(license => license.Serial))} License keys: {string.Join(" ,", licenses.Select(license => license.Key))}"));
        }

        private LicenseOverview GetLicenseServiceLicense()
        {
            // Blocks until the service answers OK or NotFound.
            return RequestUntilSuccess<LicenseOverview>(() => _licenseServiceClient.GetOverview(),
                                                        _getLicenseOverviewValidHttpStatusCodes);
        }

        private void SetLicenseServiceLicense(string key)
        {
            // Blocks until the service answers OK or Created; the returned definition is
            // discarded.
            RequestUntilSuccess<LicenseDefinition>(() => _licenseServiceClient.SetLicense(key),
                                                   _setLicenseDefinitionValidHttpStatusCodes);
        }

        private T RequestUntilSuccess<T>(
            Func<LicenseClientResponse<T>> licenseServiceRequest,
            List<HttpStatusCode> validStatusCodes)
        {
            var failedAttempts = 0;

            // There is no attempt limit or timeout. The loop ends only when a response carries a
            // listed status code, so an unreachable service keeps the caller waiting.
            while (true) {
                failedAttempts++;

                var response = licenseServiceRequest();

                // A response with no status code counts as a failed attempt.
                if (response.StatusCode != null && validStatusCodes.Contains(response.StatusCode.Value)) {
                    return response.Response;
                }

                // Warns on the first failure and then on every tenth (10, 20, 30 and so on), which
                // keeps the log short during long outages.
                if (failedAttempts == 1 || failedAttempts % 10 == 0) {
                    _log.Warn(Format.AsInvariant($"There was an error contacting the license service. Keep retrying... ({failedAttempts} failed requests) {response.Verb} {response.Path} StatusCode: {response.StatusCode} Response: {response.ResponseString}."), response.Error);
                }

                // Blocks the calling thread for the configured interval between attempts.
                Thread.Sleep(_waitInterval);
            }
        }

        private long? GetOldSeedDataVersion()
        {
            // SingleOrDefault throws if more than one system info record exists and returns null
            // if there is none.
            return _systemInfoRepository.GetAll().SingleOrDefault()?.SeedDataVersion;
        }
    }
}
