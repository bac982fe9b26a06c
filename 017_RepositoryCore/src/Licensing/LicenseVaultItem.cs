/*
 * Mutable holder for one license and the entitlements read for it. These cover availability, app
 * count, product levels, token, professional, analyzer and analyzer-time counts with overages,
 * feature flags, data market package values, and an optional overview and definition. It is both a
 * vault item and the ILicenseContainer that the analyzer-time logic reads. Copy builds a separate
 * snapshot, and UpdateCreateAndModifyProperties refreshes only the audit fields of the held
 * entity.
 */
using Repository.Core.Licensing.Extensions;
using Repository.Core.Licensing.LicenseServer;
using Repository.Domain.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Repository.Core.Licensing
{
    internal class LicenseVaultItem : ILicenseVaultItem, ILicenseContainer
    {
        public License LicenseEntity { get; set; }
        public bool IsAvailable { get; set; }
        public int NumberOfApps { get; set; }
        /// <summary>
        /// Starts as an empty read-only list, so readers see null only if a caller sets it.
        /// </summary>
        public ReadOnlyCollection<LicenseProductLevel> ProductLevels { get; set; } =
            new ReadOnlyCollection<LicenseProductLevel>(new List<LicenseProductLevel>());
        public bool HasTokens { get; set; }
        public int TotalTokens { get; set; }
        public bool HasProfessional { get; set; }
        public int Professional { get; set; }
        public int ProfessionalOverage { get; set; }
        public bool HasAnalyzer { get; set; }
        public int Analyzer { get; set; }
        public int AnalyzerOverage { get; set; }
        public bool HasAnalyzerTime { get; set; }
        public bool HasAnalyzerTimeUnit { get; set; }
        /// <summary>
        /// A double, while AnalyzerTimeUnit is an int; the analyzer-time access type divides the
        /// two and rounds up.
        /// </summary>
        public double AnalyzerTime { get; set; }
        public double AnalyzerTimeOverage { get; set; }
        public int AnalyzerTimeUnit { get; set; }
        public bool IsTestLicense { get; set; }
        /// <summary>
        /// Computed from the entity on every read and not stored, so LicenseEntity must be set and
        /// Copy need not carry it over. IsSignedKeyLicense is always its negation.
        /// </summary>
        public bool IsLefLicense => LicenseEntity.IsLefLicense();
        public bool IsSignedKeyLicense => !IsLefLicense;
        public bool HasQsmBlackBerryDynamics { get; set; }
        public bool HasQdmEssentials { get; set; }
        public string[] DataMarketPackageValues { get; set; } = new string[]{};
        public bool IsQlsLicense { get; set; }
        public LicenseOverview LicenseOverview { get; set; }
        public LicenseDefinition LicenseDefinition { get; set; }

        public ILicenseVaultItem Copy()
        {
            // Copies every settable property, so any new property must be added here too or copies
            // will lose it. The entity is fully copied and ProductLevels gets a new read-only
            // wrapper over the same underlying list. Package values go into a new array, which
            // throws if the property was set to null. The overview and definition are copied only
            // when present.
            return new LicenseVaultItem() {
                LicenseEntity = LicenseEntity.GetFullCopy(),
                ProductLevels = new ReadOnlyCollection<LicenseProductLevel>(ProductLevels),
                IsAvailable = IsAvailable,
                NumberOfApps = NumberOfApps,
                HasTokens = HasTokens,
                TotalTokens = TotalTokens,
                HasProfessional = HasProfessional,
                Professional = Professional,
                ProfessionalOverage = ProfessionalOverage,
                HasAnalyzer = HasAnalyzer,
                Analyzer = Analyzer,
                AnalyzerOverage = AnalyzerOverage,
                HasAnalyzerTime = HasAnalyzerTime,
                AnalyzerTime = AnalyzerTime,
                AnalyzerTimeOverage = AnalyzerTimeOverage,
                HasAnalyzerTimeUnit = HasAnalyzerTimeUnit,
                AnalyzerTimeUnit = AnalyzerTimeUnit,
                IsTestLicense = IsTestLicense,
                HasQsmBlackBerryDynamics = HasQsmBlackBerryDynamics,
                HasQdmEssentials = HasQdmEssentials,
                DataMarketPackageValues = new List<string>(DataMarketPackageValues).ToArray(),
                IsQlsLicense = IsQlsLicense,
                LicenseOverview = LicenseOverview?.Copy(),
                LicenseDefinition = LicenseDefinition?.Copy()
            };
        }

        /// <summary>
        /// Copies only the created date, modified date and modifying user name onto the held entity
        /// and leaves its other fields alone; LicenseEntity must be set.
        /// </summary>
        public void UpdateCreateAndModifyProperties(License license)
        {
            LicenseEntity.CreatedDate = license.CreatedDate;
            LicenseEntity.ModifiedDate = license.ModifiedDate;
            LicenseEntity.ModifiedByUserName = license.ModifiedByUserName;
        }
    }
}
