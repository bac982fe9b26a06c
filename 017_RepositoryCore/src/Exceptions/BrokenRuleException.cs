/*
 * Serves as the abstract base for exceptions that carry broken validation rules, a localized
 * message, or both. The rules feed DataObject, the localizability check, the combined localized
 * message, the serialized data object and binary serialization. AsBrokenRules turns the exception
 * back into a rule sequence for one entity. Message constructors leave the rule list empty, while
 * rule constructors pass no message to the base.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Serialization;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Repository.Core.Validation;

namespace Repository.Core.Exceptions
{
    #region Class Documentation

    /// <summary>
    /// Broken rule exception
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public abstract class BrokenRuleException : BackendException
    {
        #region Public Properties

        /// <summary>
        /// Starts as an empty sequence, and the constructors never replace it with null, so members
        /// can enumerate it without a null check.
        /// </summary>
        public IEnumerable<IBrokenRule> BrokenRules { get; } = Enumerable.Empty<IBrokenRule>();

        #endregion Public Properties

        #region Constructors

        protected BrokenRuleException(Expression<Func<string>> localizedMessage)
            : base(localizedMessage)
        {
        }

        protected BrokenRuleException(LocalizedResource localizedMessage)
            : base(localizedMessage)
        {
        }

        protected BrokenRuleException(Expression<Func<string>> localizedMessage, Exception innerException)
            : base(localizedMessage, innerException)
        {
        }

        protected BrokenRuleException(LocalizedResource localizedMessage, Exception innerException)
            : base(localizedMessage, innerException)
        {
        }

        /// <summary>
        /// The cast selects the IEnumerable overload; without it the call would bind back to this
        /// same constructor.
        /// </summary>
        protected BrokenRuleException(params IBrokenRule[] brokenRules) : this((IEnumerable<IBrokenRule>)brokenRules)
        {
        }

        protected BrokenRuleException(IEnumerable<IBrokenRule> brokenRules)
        {
            // A null sequence keeps the empty default instead of storing null.
            if (brokenRules != null)
            {
                BrokenRules = brokenRules;
            }
        }

        protected BrokenRuleException(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Falls back to an empty sequence when info is null or the stored value is null.
            BrokenRules = info == null ? Enumerable.Empty<IBrokenRule>() : ((IEnumerable<IBrokenRule>)info.GetValue("BrokenRules", typeof(IEnumerable<IBrokenRule>))) ?? Enumerable.Empty<IBrokenRule>();
        }

        #endregion

        #region Public Methods

        public override object DataObject => BrokenRules;

        /// <summary>
        /// True only when every rule is localizable and the message part is too, or there is no
        /// localized resource at all; with no rules the All check is true.
        /// </summary>
        public override bool IsLocalizable => (!HasLocalizedResource || base.IsLocalizable) && BrokenRules.All(brokenRule => brokenRule.IsLocalizable);

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("BrokenRules", BrokenRules);
        }

        public override string GetLocalizedMessage(CultureInfo cultureInfo)
        {
            // Appends "; " plus each rule's localized text to the base message, then trims
            // semicolons and spaces from both ends. With an empty base message and rules reading
            // "A" and "B", the aggregate is "; A; B" and the result is "A; B".
            return
                BrokenRules.Aggregate(base.GetLocalizedMessage(cultureInfo),
                                      (message, brokenRule) =>
                                      message + "; " + brokenRule.GetLocalizedErrorText(cultureInfo)).Trim(';', ' ');
        }

        protected override string SerializeDataObject(CultureInfo cultureInfo, ISerializer serializer = null)
        {
            // Serializes each rule's localized form for the given culture rather than the raw rule
            // objects.
            return base.Serialize(BrokenRules.Select(brokenRule => brokenRule.AsLocalizedObject(cultureInfo)), serializer);
        }

        public IEnumerable<IBrokenRule> AsBrokenRules(ISchemaPathObject entity, string propertyName = null)
        {
            foreach (var brokenRule in BrokenRules)
            {
                yield return brokenRule;
            }
            // Runs lazily as an iterator. The stored rules come first, then, if a localized
            // resource is present, one extra rule built from it for the given entity, tied to
            // propertyName when one is passed.
            if (HasLocalizedResource)
            {

                yield return propertyName == null
                    ? new BrokenRule(entity, _localizedResource)
                    : new BrokenRule(entity, propertyName, _localizedResource);
            }
        }

        #endregion
    }

    #endregion
}
