/*
 * Every constructor hands its arguments on to BrokenRuleException, which holds the message or the
 * broken rules; the status override applies whichever constructor was used, including
 * deserialization.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Garvovex.Sense.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Exceptions
{
    /// <summary>
    /// Thrown when an item or a request fails validation: a message, one or more broken rules, or
    /// both. Reported as HTTP 400 with the broken rules as payload.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class ValidationFailedException : BrokenRuleException
    {
        /// <summary>
        /// Chains to the broken-rules constructor with an empty array, so the instance carries no
        /// rules and no message argument.
        /// </summary>
        public ValidationFailedException()
            : this(Array.Empty<IBrokenRule>())
        {
        }

        /// <summary>
        /// Wraps the plain string in a lambda that captures it, so it reaches the same base
        /// constructor that the expression overload uses.
        /// </summary>
        public ValidationFailedException(string message)
            : base(() => message)
        {
        }

        public ValidationFailedException(Expression<Func<string>> localizedMessage)
            : base(localizedMessage)
        {
        }

        public ValidationFailedException(LocalizedResource localizedMessage)
            : base(localizedMessage)
        {
        }

        public ValidationFailedException(Expression<Func<string>> localizedMessage, Exception innerException)
            : base(localizedMessage, innerException)
        {
        }

        /// <summary>
        /// An IBrokenRule[] or single rules given as arguments pick this overload; a List or other
        /// sequence goes to the IEnumerable one.
        /// </summary>
        public ValidationFailedException(params IBrokenRule[] brokenRules)
            : base(brokenRules)
        {
        }

        public ValidationFailedException(IEnumerable<IBrokenRule> brokenRules)
            : base(brokenRules)
        {
        }

        protected ValidationFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.BadRequest;
    }
}
