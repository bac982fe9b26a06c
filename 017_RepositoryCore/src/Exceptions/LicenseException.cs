/*
 * Defines the exception for license-related failures, a BackendException with 400 Bad Request as
 * its default status. It is built from nothing, or from a localized message with an optional data
 * object.
 */
using System;
using System.Linq.Expressions;
using System.Net;
using System.Diagnostics.CodeAnalysis;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Exceptions
{
    /// <summary>
    /// Exception thrown when there are license-related issues.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LicenseException : BackendException
    {
        /// <summary>
        /// No inner-exception or serialization constructors are declared, so these three forms are
        /// the only ones.
        /// </summary>
        public LicenseException()
        {
        }

        public LicenseException(Expression<Func<string>> localizedMessage, object dataObject = null)
            : base(localizedMessage, dataObject)
        {
        }

        public LicenseException(LocalizedResource localizedMessage, object dataObject = null)
            : base(localizedMessage, dataObject)
        {
        }

        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.BadRequest;
    }
}
