/*
 * Holds one validation failure as a schema path plus error text, serialized by data contract under
 * the names schemaPath and errorText. The public constructors take the path from an
 * ISchemaPathObject (its own path, or the path of a property named by string or expression) and
 * take either plain text or a LocalizedResource. All of them end in the private (path, text)
 * constructor. For resource text, ErrorText keeps the invariant-culture rendering, and the
 * resource is kept so the text can be rendered in other cultures later. DeserializeFrom turns a
 * JSON array back into rules.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Serialization;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

#endregion

namespace Repository.Core.Validation
{
    [DataContract]
    public class BrokenRule : IBrokenRule
    {
        /// <summary>
        /// Newtonsoft uses this private constructor when deserializing, so rules read back from
        /// JSON carry no resource and localize to their stored ErrorText.
        /// </summary>
        [JsonConstructor]
        private BrokenRule(string schemaPath, string errorText)
        {
            SchemaPath = schemaPath;
            ErrorText = errorText;
        }

        public BrokenRule(ISchemaPathObject item, string errorText) : this(item.SchemaPath, errorText)
        {
        }

        public BrokenRule(ISchemaPathObject item, Expression<Func<object>> propertyNameExpression, string errorText) : this(item.GetSchemaPath(propertyNameExpression), errorText)
        {
        }

        public BrokenRule(ISchemaPathObject item, string propertyName, string errorText) : this(item.GetSchemaPath(propertyName), errorText)
        {
        }

        /// <summary>
        /// A rule whose text is a localized resource: ErrorText holds it in the invariant culture,
        /// GetLocalizedErrorText in the caller's culture.
        /// </summary>
        public BrokenRule(ISchemaPathObject item, LocalizedResource localizedErrorText) : this(item.SchemaPath, localizedErrorText)
        {
        }

        public BrokenRule(ISchemaPathObject item, Expression<Func<string>> localizedErrorText) : this(item.SchemaPath, new LocalizedResource(localizedErrorText))
        {
        }

        public BrokenRule(ISchemaPathObject item, string propertyName, LocalizedResource localizedErrorText) : this(item.GetSchemaPath(propertyName), localizedErrorText)
        {
        }

        public BrokenRule(ISchemaPathObject item, string propertyName, Expression<Func<string>> localizedErrorText) : this(item.GetSchemaPath(propertyName), new LocalizedResource(localizedErrorText))
        {
        }

        /// <summary>
        /// With a null resource the ?. leaves ErrorText null and the stored resource null, so
        /// GetLocalizedErrorText then returns null.
        /// </summary>
        private BrokenRule(string schemaPath, LocalizedResource localizedErrorText) : this(schemaPath, localizedErrorText?.GetText(CultureInfo.InvariantCulture))
        {
            _localizedErrorText = localizedErrorText;
        }

        /// <summary>
        /// This field has no DataMember attribute, so it is left out of the data contract and lives
        /// only in this instance.
        /// </summary>
        private readonly LocalizedResource _localizedErrorText;

        #region Interface IBrokenRule Members

        [DataMember(Name = "schemaPath")]
        public string SchemaPath { get; set; }

        [DataMember(Name = "errorText")]
        public string ErrorText { get; set; }

        /// <summary>
        /// A plain text rule counts as localizable; a resource rule when its resource is.
        /// </summary>
        public bool IsLocalizable => _localizedErrorText == null || _localizedErrorText.IsLocalizable;

        public string GetLocalizedErrorText(CultureInfo cultureInfo)
        {
            // Tries the resource in the requested culture, using the invariant culture when none
            // is given, and falls back to ErrorText when there is no resource or it yields null.
            return _localizedErrorText?.GetText(cultureInfo ?? CultureInfo.InvariantCulture) ?? ErrorText;
        }

        public object AsLocalizedObject(CultureInfo cultureInfo = null)
        {
            // Builds a plain-text copy with the text fixed to the requested culture and no
            // resource, so the copy serializes with that text.
            return new BrokenRule(SchemaPath, GetLocalizedErrorText(cultureInfo));
        }

        #endregion

        public override string ToString()
        {
            // For example, a path "app" and text "Invalid value" give "app: Invalid value".
            return SchemaPath + ": " + ErrorText;
        }

        #region Static members

        public static IEnumerable<IBrokenRule> DeserializeFrom(string serializedBrokenRules)
        {
            try
            {
                // Null or empty input gives null, not an empty sequence, and any deserialization
                // exception is swallowed into null as well, so callers must check for null.
                return string.IsNullOrEmpty(serializedBrokenRules)
                    ? null
                    : ContentTypeSerializers.JSON.Deserialize<BrokenRule[]>(serializedBrokenRules);
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
