/*
 * Checks the QRS localization class: a key used by validators formats as expected, and every
 * public static string property returns non-empty text stored under its own name. Its {n}
 * placeholders must fit the number of format arguments its callers pass, which is one unless the
 * key is listed with a larger count.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace Repository.Localization.Tests
{
    public class QRSTests
    {
        [Fact]
        public void KeyReadByValidatorsResolvesAndFormats()
        {
            // The template has one placeholder, filled here with "name".
            Assert.Equal("Invalid value: name",
                string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "name"));
        }

        // Keys whose callers pass more than one format argument, with that argument count.
        private static readonly Dictionary<string, int> FormattedWith = new Dictionary<string, int>
        {
            { nameof(QRS.repository_core_expressions_expressionbuilder_constant_missing_quote), 2 },
            { nameof(QRS.repository_core_expressions_expressionbuilder_constant_type_conversion_failed), 2 },
            { nameof(QRS.repository_core_expressions_expressionbuilder_property_type_mismatch), 2 },
            { nameof(QRS.repository_core_repository_common_modelrepository_updatefromsynthetic_can_not_convert_value), 3 },
            { nameof(QRS.repository_core_resource_tempcontentresource_parameter_must_be_in_interval), 3 },
            { nameof(QRS.repository_core_validation_schemaeventvalidatorextended_schemafilterdescription_interval_error), 3 },
            { nameof(QRS.repository_core_validation_systemrulevalidatorextended_illegal_character), 2 },
            { nameof(QRS.repository_core_validation_systemrulevalidatorextended_validation_error), 2 },
            { nameof(QRS.repository_core_validation_taskvalidatorextended_incorrect_tasktype_error), 2 },
            { nameof(QRS.repository_user_factories_userdirectoryfactory_property_error), 2 },
            { nameof(QRS.repository_userdirectoryconnectors_ldap_bad_path_error), 2 },
            { nameof(QRS.repository_userdirectoryconnectors_odbc_databaseconnector_expected_tables_not_present), 2 },
            { nameof(QRS.repository_userdirectoryconnectors_odbc_databaseconnector_field_and_table_access_error), 3 },
        };

        [Fact]
        public void EveryPropertyHasTextUnderItsOwnNameWithUsablePlaceholders()
        {
            // The type filter leaves out ResourceManager and other non-string static properties.
            var properties = typeof(QRS).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string));
            foreach (var property in properties)
            {
                var text = (string)property.GetValue(null);
                Assert.False(string.IsNullOrEmpty(text), property.Name);
                // The property must return exactly the resource stored under its own name, so a
                // renamed key fails here.
                Assert.Equal(text, QRS.ResourceManager.GetString(property.Name));
                int count;
                // A key that is not listed is formatted with one argument.
                if (!FormattedWith.TryGetValue(property.Name, out count)) count = 1;
                // Duplicate indices count once: "{0} of {0}" gives [0].
                var placeholders = Regex.Matches(text, @"\{(\d+)\}").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).Distinct().ToList();
                Assert.All(placeholders, i => Assert.InRange(i, 0, count - 1));
                // For multi-argument keys every index must appear; with count 3, the distinct
                // in-range indices must be exactly 0, 1 and 2.
                if (count > 1) Assert.Equal(count, placeholders.Count);
                // Formatting with count null arguments throws FormatException for stray braces or
                // an index past the last argument; the nulls format as empty text.
                string.Format(text, new object[count]);
            }
        }
    }
}
