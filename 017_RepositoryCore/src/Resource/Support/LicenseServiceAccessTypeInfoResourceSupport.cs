/*
 * Builds the analyzer-time part of the access type overview. If the license container is
 * unavailable or has no analyzer time, it returns empty details without calling the license
 * service. Otherwise it fetches the license overview and throws a LicenseException with status 500
 * if that call failed. On success it combines the container's allocated minutes with the used
 * units of the first time-based "analyzer_time" allotment.
 */
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Licensing;
using Repository.Core.Licensing.LicenseServer;
using Repository.Domain.Model;
using Repository.Localization;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Reflection;

namespace Repository.Core.Resource.Support
{
    public class LicenseServiceAccessTypeInfoResourceSupport : ILicenseServiceAccessTypeInfoResourceSupport
    {
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly ILicenseServiceClient _licenseServiceClient;
        private readonly IQSLog _log;

        public LicenseServiceAccessTypeInfoResourceSupport(ILicenseServiceClient licenseServiceClient, IQSLogManager logManager)
        {
            _licenseServiceClient = licenseServiceClient;
            _log = logManager.GetLogger(Facility.Repository, _declaringType);
        }

        public AccessTypeOverviewAnalyzerTimeAccessDetails GetAnalyzerTimeAccessDetails(ILicenseContainer licenseContainer)
        {
            if (!licenseContainer.IsAvailable || !licenseContainer.HasAnalyzerTime)
            {
                return new AccessTypeOverviewAnalyzerTimeAccessDetails();
            }

            var licenseOverviewResponse = _licenseServiceClient.GetOverview();
            // Either an error object or any status other than 200 counts as failure. The request
            // and response details are logged before the throw.
            if (licenseOverviewResponse.Error != null || licenseOverviewResponse.StatusCode != HttpStatusCode.OK)
            {
                _log.Warn(Format.AsInvariant($"There was an error getting the License overview from the License service {licenseOverviewResponse.Verb} {licenseOverviewResponse.Path} StatusCode: {licenseOverviewResponse.StatusCode} Response: {licenseOverviewResponse.ResponseString}."), licenseOverviewResponse.Error);
                throw new LicenseException(() => QRS.repository_core_licensing_licenseserverfacade_no_connection, null)
                {
                    StatusCode = HttpStatusCode.InternalServerError
                };
            }

            // If no time-based allotment exists, UsedMinutes falls back to 0.
            var analyzerTimeAllotment = licenseOverviewResponse.Response
                .GetAllotments("analyzer_time")
                .FirstOrDefault(allotment => allotment.UsageClassIsTime());

            // Enabled is true only on this path. UnavailableMinutes is always 0.
            return new AccessTypeOverviewAnalyzerTimeAccessDetails
            {
                Enabled = true,
                AllocatedMinutes = (int)Math.Ceiling(licenseContainer.AnalyzerTime),
                UnavailableMinutes = 0,
                UsedMinutes = analyzerTimeAllotment?.UnitsUsed ?? 0,
            };
        }
    }
}
