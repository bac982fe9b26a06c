/*
 * Maps an Environment's string fields to security enums, falling back to Unknown when the
 * environment or its value is missing or unrecognized. The rule context comes from a fixed,
 * case-sensitive switch over two names, and the license context is parsed by enum member name.
 */
using System;
using Garvovex.Sense.Communication.Communication.Security;
using Repository.Domain.Model;

namespace Repository.Core.Security
{
  public static class EnvironmentExtensions
  {
    public static RuleContextEnum GetRuleContext(this Environment environment)
    {
      if (environment == null || environment.Context == null)
        return RuleContextEnum.Unknown;

      return TranslateRuleContext(environment.Context);
    }

    public static RuleContextEnum TranslateRuleContext(string context)
    {
      switch (context)
      {
        case "AppAccess":
          return RuleContextEnum.AppAccess;
        case "ManagementAccess":
          return RuleContextEnum.ManagementAccess;
        default:
          return RuleContextEnum.Unknown;
      }
    }
    public static SecurityHeaderHelper.LicenseContextEnum GetLicenseContext(this Environment environment)
    {
      // Enum.TryParse here is case-sensitive, and a null LicenseContext makes it fail and land on
      // Unknown.
      if (environment != null && Enum.TryParse(environment.LicenseContext, out SecurityHeaderHelper.LicenseContextEnum licenseContext))
        return licenseContext;
    
      return SecurityHeaderHelper.LicenseContextEnum.Unknown;
    }
  }
}
