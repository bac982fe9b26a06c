/*
 * Asks the license service which allotment a user should receive, from the kinds the caller
 * allows, and turns the reply into a PrioritizedAllotment. The method sends only the allowed
 * names, then checks the reply step by step: transport or service error, Forbidden, missing
 * fields, unknown access type, usage class, and duration format. Each failed check, and any
 * exception, returns false and leaves the out value null. The method does not let exceptions
 * escape.
 */
using Garvovex.Sense.Logging;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Xml;
using Format = Garvovex.Sense.ExtendedFramework.Extensions.Format;

namespace Repository.Core.Licensing.LicenseServer
{
    internal class LicenseServiceAllotmentsClient : ILicenseServiceAllotmentsClient
    {
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;

        private readonly ILicenseServiceClient _licenseServiceClient;
        private readonly IQSLog _systemLog;

        public LicenseServiceAllotmentsClient(
            ILicenseServiceClient licenseServiceClient,
            IQSLogManager logManager)
        {
            _licenseServiceClient = licenseServiceClient;
            _systemLog = logManager.GetLogger(Facility.Service, _declaringType);
        }

        /// <summary>
        /// The requested names are added in a fixed order (professional, analyzer, analyzer_time)
        /// depending on the flags. If every flag is false, an empty array is still sent.
        /// </summary>
        public bool TryGetPrioritizedAllotment(User currentUser, bool okToAssignProfessional, bool okToAssignAnalyzer, bool okToAssignAnalyzerTime, out PrioritizedAllotment assignedAllotment)
        {
            // The out value is set before the try block, so every false return, including the
            // catch path, leaves it null.
            assignedAllotment = null;

            var allotmentTuples = new List<Tuple<Allotment, string>>();
            if (okToAssignProfessional) allotmentTuples.Add(new Tuple<Allotment, string>(Allotment.Professional, "professional"));
            if (okToAssignAnalyzer) allotmentTuples.Add(new Tuple<Allotment, string>(Allotment.Analyzer, "analyzer"));
            if (okToAssignAnalyzerTime) allotmentTuples.Add(new Tuple<Allotment, string>(Allotment.Analyzer_Time, "analyzer_time"));

            try
            {
                // Only the string names go to the service. The Allotment half of each tuple is not
                // read afterwards.
                var response = _licenseServiceClient.GetPrioritizedAllotments(currentUser, allotmentTuples.Select(tuple => tuple.Item2).ToArray());

                if (response.Error != null)
                {
                    _systemLog.Error(Format.AsInvariant($"Error when calling: {response.Verb} {response.Path}. StatusCode: {response.StatusCode} / Response: {response.ResponseString}"), response.Error);
                    return false;
                }

                // A Forbidden status returns false without logging, unlike the other failure
                // paths.
                if (response.StatusCode == HttpStatusCode.Forbidden)
                {
                    return false;
                }

                if (response.Response?.Provision == null || response.Response?.Usage == null)
                {
                    _systemLog.Error(Format.AsInvariant($"Malformed response when calling: {response.Verb} {response.Path}. Status code: {response.StatusCode} / Response: {response.ResponseString}, no error was set."));
                    return false;
                }

                var licenseResponse = response.Response;

                // Parsing ignores case, so "ANALYZER" maps to Allotment.Analyzer. A parsed value
                // of Unknown is rejected just like an unparseable one.
                if (!Enum.TryParse(licenseResponse.Provision.AccessType, true, out Allotment confirmedAllotment) || confirmedAllotment == Allotment.Unknown)
                {
                    _systemLog.Warn(Format.AsInvariant($"Unknown allotment type '{licenseResponse.Provision.AccessType}' received when calling: {response.Verb} {response.Path}. StatusCode: {response.StatusCode} / Response: {response.ResponseString}, no error was set."));
                    return false;
                }

                var usage = response.Response.Usage.ToLowerInvariant();
                var resultAllotment = confirmedAllotment;
                // An analyzer allotment with usage "time" becomes Analyzer_Time. Any other
                // combination must have usage "assigned", so a professional allotment with usage
                // "time" is rejected.
                if (confirmedAllotment == Allotment.Analyzer && usage == "time")
                {
                    resultAllotment = Allotment.Analyzer_Time;
                }
                else if (usage != "assigned")
                {
                    _systemLog.Warn(Format.AsInvariant($"Unexpected usage class '{licenseResponse.Usage}' (expected: {"assigned"}) received when calling: {response.Verb} {response.Path}. StatusCode: {response.StatusCode} / Response: {response.ResponseString}"));
                    return false;
                }

                // Duration stays zero for every allotment except Analyzer_Time.
                var duration = TimeSpan.Zero;
                if (resultAllotment == Allotment.Analyzer_Time)
                {
                    try
                    {
                        // The value is read as an XML Schema duration, for example "PT30M" gives
                        // 30 minutes. Only FormatException is handled here, and any other
                        // exception falls through to the outer catch.
                        duration = XmlConvert.ToTimeSpan(licenseResponse.Duration);
                    }
                    catch(FormatException error)
                    {
                        _systemLog.Warn(Format.AsInvariant($"Unexpected format of duration '{licenseResponse.Duration}' received when calling: {response.Verb} {response.Path}. StatusCode: {response.StatusCode} / Response: {response.ResponseString}"), error);
                        return false;
                    }
                }

                assignedAllotment = new PrioritizedAllotment(resultAllotment, duration);
                return true;
            }
            catch (Exception ex)
            {
                // The logged path is a fixed string rather than one taken from the response,
                // because the response may not exist at this point.
                _systemLog.Error("Unexpected exception when calling: POST /v1/licenses/allotments/prioritized", ex);
                return false;
            }
        }
    }
}
