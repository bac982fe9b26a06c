using System.Collections.ObjectModel;
using System.Linq;
using Garvovex.Sense.Common;
using Repository.Core.Licensing.Lef;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;

namespace Repository.Core.Licensing
{
    /// <summary>
    /// The container which holds the License and the LicenseProductLevels for each license.
    /// </summary>
    public interface ILicenseContainer
    {
        /// <summary>
        /// The License entity, associated with this instance.
        /// </summary>
        License LicenseEntity { get; }

        /// <summary>
        /// The LicenseProductLevel entities, associated with this instance.
        /// </summary>
        ReadOnlyCollection<LicenseProductLevel> ProductLevels { get; }

        /// <summary>
        /// The availability of the license newly pulled LEF license from LEF server 
        /// </summary>
        bool IsAvailable { get;  }

        /// <summary>
        /// Sees if the license allows a given number of apps
        /// </summary>
        int NumberOfApps { get; }

        /// <summary>
        /// Checks if the license has tokens.
        /// </summary>
        bool HasTokens { get; }

        /// <summary>
        /// Gets the total amount of tokens
        /// If no tokens exist this value is 0
        /// </summary>
        int TotalTokens { get; }
        
        /// <summary>
        /// Returns true if Professional Users are available
        /// </summary>
        bool HasProfessional { get; }

        /// <summary>
        /// Gets the amount of professional users which can be registered.
        /// If no professional users exist this value is 0
        /// </summary>
        int Professional { get; }

        /// <summary>
        /// Gets the amount of professional users allowed for overage.
        /// </summary>
        int ProfessionalOverage { get; }

        /// <summary>
        /// Returns true if analyzer users are available
        /// </summary>
        bool HasAnalyzer { get; }

        /// <summary>
        /// Gets the number of analyzer users which can be requested.
        /// If no analyzer user exists this value is 0
        /// </summary>
        int Analyzer { get; }

        /// <summary>
        /// Gets the amount of analyzer users allowed for overage.
        /// </summary>
        int AnalyzerOverage { get; }
        
        /// <summary>
        /// Returns true if Analyzer_Time access types are allowed
        /// </summary>
        bool HasAnalyzerTime { get; }

        /// <summary>
        /// Gets the amount of analyzer time given to the license
        /// </summary>
        double AnalyzerTime { get; }

        /// <summary>
        /// Gets the amount of analyzer time allowed for overage.
        /// </summary>
        double AnalyzerTimeOverage { get; }

        /// <summary>
        /// Returns true if the license defines a time unit for Analyzer Time Usage.
        /// </summary>
        bool HasAnalyzerTimeUnit { get; }

        /// <summary>
        /// The time unit of Analyzer Time Usage, expressed in minutes.
        /// </summary>
        int AnalyzerTimeUnit { get; }

        /// <summary>
        /// Marks a license issued for testing rather than production use.
        /// </summary>
        bool IsTestLicense { get;  }

        /// <summary>
        /// True when the license was obtained from the LEF server.
        /// </summary>
        bool IsLefLicense { get; }

        /// <summary>
        /// True when the license is held as a signed key rather than through LEF.
        /// </summary>
        bool IsSignedKeyLicense { get; }  

        bool HasQsmBlackBerryDynamics { get; }

        bool HasQdmEssentials { get; }

        /// <summary>
        /// Values of the data market package attribute; callers should expect one entry per package
        /// value.
        /// </summary>
        string[] DataMarketPackageValues { get; }    

        /// <summary>
        /// The only settable member of the container, so the license service flag can be set after
        /// the container is built.
        /// </summary>
        bool IsQlsLicense { get; set; }
    }
}
