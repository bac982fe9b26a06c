/*
 * Null-safe lookups over a definition's allotments and features by name, matching names
 * case-insensitively and treating a null definition or array as having no entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.Licensing.LicenseServer
{
    public static class LicenseDefinitionExtensions
    {
        public static IEnumerable<LicenseDefinitionAllotment> GetAllotments(this LicenseDefinition definition, string allotmentName) =>
            definition?.Allotments?.Where(allotment => string.Equals(allotmentName, allotment.Name, StringComparison.OrdinalIgnoreCase)) ??
            Enumerable.Empty<LicenseDefinitionAllotment>();


        public static bool TryGetFeatureValue(this LicenseDefinition definition, string featureName, out string value)
        {
            definition.TryGetFeature(featureName, out var feature);
            // The returned value comes from the first matching feature found by TryGetFeature; the
            // filter here only decides whether any match exists, so a matching feature with a null
            // value reports false.
            value = definition.Features?.Where(f => string.Equals(f.Name, featureName, StringComparison.OrdinalIgnoreCase)).Select(f => feature.Value).FirstOrDefault();
            return value != null;
        }

        public static bool TryGetFeature(this LicenseDefinition definition, string featureName, out LicenseDefinition.Feature feature)
        {
            feature = definition?.Features?.FirstOrDefault(f =>
                string.Equals(f.Name, featureName, StringComparison.OrdinalIgnoreCase));
            return feature != null;
        }
    }
}
