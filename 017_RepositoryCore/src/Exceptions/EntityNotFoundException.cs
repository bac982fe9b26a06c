/*
 * Defines the not-found exception as a BrokenRuleException with 404 Not Found as its default
 * status. It inherits the combined rule message, rule serialization and conversion back to broken
 * rules. Each constructor takes either a localized message, optionally with an inner exception, or
 * broken rules, never both, and restoring rules on deserialization is left to the base.
 */
using System;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Garvovex.Sense.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Exceptions
{
    #region Class Documentation
    /// <summary>
    /// Entity not found exception
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class EntityNotFoundException : BrokenRuleException
    {
        #region Public Constructors

        public EntityNotFoundException(Expression<Func<string>> localizedMessage) : base(localizedMessage)
        {
        }

        public EntityNotFoundException(LocalizedResource localizedMessage) : base(localizedMessage)
        {
        }

        public EntityNotFoundException(Expression<Func<string>> localizedMessage, Exception innerException) : base(localizedMessage, innerException)
        {
        }

        public EntityNotFoundException(LocalizedResource localizedMessage, Exception innerException) : base(localizedMessage, innerException)
        {
        }

        /// <summary>
        /// A null array leaves BrokenRules empty, because the base constructor ignores null.
        /// </summary>
        public EntityNotFoundException(params IBrokenRule[] brokenRules) : base(brokenRules)
        {
        }

        public EntityNotFoundException(System.Collections.Generic.IEnumerable<IBrokenRule> brokenRules) : base(brokenRules)
        {
        }

        protected EntityNotFoundException(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.NotFound;

        #endregion
    }
    #endregion
}
