/*
 * Maps LefAttribute values to the upper-case key strings used in LEF text, and lets an ILefParser
 * be queried by enum rather than by string. GetFeature and GetFeatures convert the attribute with
 * LefString and pass the key straight to the parser's string-based lookups.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Garvovex.Sense.Lef;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.Extensions
{
  public static class LefParserExtensions
  {
    /// <summary>
    /// Spelled-out cases cover names whose LEF keys contain underscores or a spelling that plain
    /// upper-casing would not produce. For example, DataMarketPackage must become
    /// "DATAMARKET_PACKAGE", not "DATAMARKETPACKAGE".
    /// </summary>
    public static string LefString(this LefAttribute attribute)
    {
      switch (attribute)
      {
        case LefAttribute.NumberOfApps:
          return "NUMBER_OF_APPS";

        case LefAttribute.NoOfCores:
          return "NO_OF_CORES";

        case LefAttribute.PlatformNoOfCores:
          return "PLATFORM_NO_OF_CORES";

        case LefAttribute.IgnoreTokens:
          return "IGNORE_TOKENS";

        case LefAttribute.TestEdition:
          return "TEST_EDITION";

        case LefAttribute.SpecialEdition:
          return "SPECIAL_EDITION";

        case LefAttribute.DataMarketPackage:
          return "DATAMARKET_PACKAGE";

        case LefAttribute.QdmEssentials:
          return "QDM_ESSENTIALS";

        case LefAttribute.CloudServices:
          return "CLOUD_SERVICES";

        case LefAttribute.AnalyzerTime:
          return "ANALYZER_TIME";

        case LefAttribute.AnalyzerTimeUnit:
          return "ANALYZER_TIME_UNIT";

        case LefAttribute.QsmBlackBerryDynamics:
          return "QSM_BLACKBERRY_DYNAMICS";

        default:
          // Any other member uses its enum name upper-cased with no separators, so TimeLimit gives
          // "TIMELIMIT".
          return attribute.ToString().ToUpperInvariant();
      }
    }

    /// <summary>
    /// Returns whatever the parser returns for the key. The parser must already hold a parsed LEF.
    /// </summary>
    public static LefFeature GetFeature(this ILefParser parser, LefAttribute attribute)
    {
      return parser.GetFeature(attribute.LefString());
    }

    public static List<LefFeature> GetFeatures(this ILefParser parser, LefAttribute attribute)
    {
      return parser.GetFeatures(attribute.LefString());
    }
  }
}
