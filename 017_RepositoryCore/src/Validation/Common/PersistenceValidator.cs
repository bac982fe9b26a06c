/*
 * Base for persistence validators. BrokenRules lazily checks each entity for undefined enum values
 * and too-early dates, then appends rules from the subclass hook ValidatePersistence. It also
 * offers helpers that test e-mail addresses, URLs, host names and HTTP header names. Each helper
 * returns the emptyIsAllowed flag for null or empty input and otherwise reports whether the value
 * parses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.Common;
using Garvovex.Sense.Communication.Communication.Header;
using Garvovex.Sense.Common.Util.Utilities;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Reflection;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation.Common
{
    public class PersistenceValidator<T> : AbstractValidator<T>, IPersistenceValidator<T> where T : class, IValidatable<T>, ISchemaPathObject
    {
        protected sealed override IEnumerable<IBrokenRule> BrokenRules(T entity, ValidatorPersistenceOperation operation)
        {
            //check enums
            foreach (PropertyInfo illegalValuePropertyInfo in ReflectionSupport.GetProperties(typeof(T)).Where(x => x.PropertyType.IsEnum && x.PropertyType.GetCustomAttribute<FlagsAttribute>() == null && !x.PropertyType.IsEnumDefined(x.GetValue(entity, null))))
            {
                // Flags enums are excluded because a combination such as 1|2 = 3 is a legal value
                // but not a defined member, so IsEnumDefined would reject it.
                yield return new BrokenRule(entity, illegalValuePropertyInfo.Name, new LocalizedResource(() => QRS.repository_core_validation_common_persistencevalidator_illegal_value, illegalValuePropertyInfo.Name));
            }

            //check DateTime properties
            var dateTimePropertyInfos = from pi in typeof(T).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                                        where pi.GetCustomAttribute<StandardPropertyAttribute>() == null
                                           && pi.PropertyType == typeof(DateTime)
                                        select pi;

            // Only properties typed exactly DateTime are read, so nullable DateTime properties are
            // not checked; those marked with StandardPropertyAttribute are skipped.
            foreach (PropertyInfo dateTimePropertyInfo in dateTimePropertyInfos)
            {
                if ((DateTime)dateTimePropertyInfo.GetValue(entity, null) < DateTimeUtilities.SQLMinValue)
                {
                    yield return new BrokenRule(entity, dateTimePropertyInfo.Name, new LocalizedResource(() => QRS.repository_core_validation_common_persistencevalidator_illegal_datetime, dateTimePropertyInfo.Name));
                }
            }

            //derived validation
            foreach (IBrokenRule brokenRule in ValidatePersistence(entity, operation))
            {
                // Subclass rules come last, after all enum and date rules.
                yield return brokenRule;
            }
        }

        /// <summary>
        /// The default yields nothing, so a validator without an override runs only the enum and
        /// date checks.
        /// </summary>
        protected virtual IEnumerable<IBrokenRule> ValidatePersistence(T entity, ValidatorPersistenceOperation operation)
        {
            // Derived validators implement as needed
            yield break;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Net.Mail.MailAddress")]
        protected static bool MailAddressIsValid(string mailAddress, bool emptyIsAllowed)
        {
            if (String.IsNullOrEmpty(mailAddress))
            {
                return emptyIsAllowed;
            }

            try
            {
                // Only the constructor's FormatException counts as invalid; the built instance is
                // discarded.
                new System.Net.Mail.MailAddress(mailAddress);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.UriBuilder")]
        protected static bool URLIsValid(string url, bool emptyIsAllowed)
        {
            if (String.IsNullOrEmpty(url))
            {
                return emptyIsAllowed;
            }

            try
            {
                // Only a UriFormatException is treated as invalid; the built URI is discarded.
                new UriBuilder(url);
                return true;
            }
            catch (UriFormatException)
            {
                return false;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.UriBuilder")]
        protected static bool HostnameIsValid(string host, bool emptyIsAllowed)
        {
            if (String.IsNullOrEmpty(host))
            {
                return emptyIsAllowed;
            }

            //verify that host doesn't start with http://, https://.
            if (host.StartsWith("http", StringComparison.OrdinalIgnoreCase)) return false;

            try
            {
                new UriBuilder("http", host);
                return true;
            }
            catch (UriFormatException)
            {
                return false;
            }
        }

        public bool HttpHeaderNameIsValid(string httpHeaderName, bool emptyIsAllowed)
        {
            if (String.IsNullOrEmpty(httpHeaderName))
            {
                return emptyIsAllowed;
            }

            // Non-empty names are left entirely to HttpHeaderParser; unlike the other helpers,
            // this one is a public instance method.
            return HttpHeaderParser.IsFieldNameValid(httpHeaderName);
        }
    }
}
