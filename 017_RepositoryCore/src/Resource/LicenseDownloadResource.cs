/*
 * Downloads a license file for a serial number, over the network, and returns its text. The
 * request is refused with Forbidden when the current license is a signed key license. Otherwise
 * the inputs are validated, every broken rule is gathered, and all of them are raised at once. The
 * license text is then fetched using the node's component version. An empty reply or an error
 * reply from the license source is turned into an exception. On success the downloading user is
 * recorded in the request's additional info for the audit trail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Lef;
using Repository.Core.Exceptions;
using Repository.Core.Licensing;
using Repository.Core.Security.UserManagement;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Resource
{
	internal class LicenseDownloadResource : ILicenseDownloadResource
	{
		private readonly ILefParser _lefParser;
		private readonly IUserContext _userContext;
		private readonly ILicenseVault _licenseVault;
		private readonly INodeConfig _nodeConfig;

		public LicenseDownloadResource(ILefParser lefParser, IUserContext userContext, ILicenseVault licenseVault, INodeConfig nodeConfig)
		{
			_lefParser = lefParser;
			_userContext = userContext;
			_licenseVault = licenseVault;
			_nodeConfig = nodeConfig;
		}

		[RESTMethodLogging(AuditSecurityLog = true, SecurityClassType = SecurityClass.AuthenticationFailure, UseCase = UseCase.DownloadLicenseFailed, Service = GarvovexService.Qrs)]
		public string GetByName(string serial, string control, string user, string org)
		{
			// The final false argument and the RuleServerHostNameAndOs product level are passed
			// unchanged to the vault. A null result means no current license, and the download is
			// allowed to continue.
			var currentLicense = _licenseVault.GetCurrentLicense(LicenseProductLevel.RuleServerHostNameAndOs, _userContext, false);
			if (currentLicense != null && currentLicense.IsSignedKeyLicense)
			{
				throw BackendException.Forbidden(() => QRS.repository_core_resource_licensedownload_key_activated);
			}

			// Broken rules from the validator and from the serial/control check are collected
			// together, so a caller sees every problem in one ValidationFailedException rather
			// than one at a time.
			IEnumerable<IBrokenRule> brokenRules;
			var lic = new License
			{
				Serial = serial,
				Name = user,
				Organization = org
			};
			lic.Validate(new LicenseValidator(), ValidatorPersistenceOperation.Select, out brokenRules);
			// The serial and control strings are checked as a pair. When GarvovexYZX.XYZ1 returns
			// false, an invalid-serial rule is added even if the validator found nothing wrong.
			if (!GarvovexYZX.XYZ1(lic.Serial, control))
			{
				// brokenRules is only an IEnumerable, so it is copied into a list before the extra
				// rule is added.
				var tempBrokenRules = brokenRules.ToList();
				tempBrokenRules.Add(new BrokenRule(lic, () => QRS.repository_core_licensing_leflicensing_lefserverfacade_invalid_serial));
				brokenRules = tempBrokenRules.AsEnumerable();
			}

			if (brokenRules.Any())
			{
				throw new ValidationFailedException(brokenRules);
			}

			var softwareVersion = GetFullVersionString();
			var license = _lefParser.GetLefFromNet(serial, softwareVersion, user, org);
			// A null, empty or whitespace-only reply is treated as the license service being
			// unreachable, not as bad input.
			if (string.IsNullOrWhiteSpace(license))
			{
				throw new ServiceUnavailableException(() => QRS.repository_core_resource_licensedownload_service_unavailable);
			}

			// A reply starting with "|Error", in any letter case, is reported as a validation
			// failure. The whole reply text is placed in the localized message.
			if (license.StartsWith("|Error", StringComparison.OrdinalIgnoreCase))
			{
				throw new ValidationFailedException(new BrokenRule(lic, new LocalizedResource(() => QRS.repository_core_lefserver_error, (object)license)));
			}

			if (_userContext.AdditionalInfo != null)
			{
				_userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(System.Globalization.CultureInfo.InvariantCulture, "License associated with user '{0}' and organisation '{1}' downloaded by '{2}'", user, org, _userContext.CurrentRealUser().UserName());
			}

			return license;
		}

		private string GetFullVersionString()
		{
			// The version is sent as the software version of the download request. It comes from
			// the node configuration, not from the caller.
			return _nodeConfig.ComponentVersion.Value.ToString();
		}
	}
}
