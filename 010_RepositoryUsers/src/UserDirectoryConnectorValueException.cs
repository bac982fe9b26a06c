/*
 * Defines the exception raised when a user directory connector returns a value that fails
 * validation. Each constructor only forwards to BackendException. The message comes as a localized
 * string expression or a LocalizedResource, optionally with an inner exception and a data object.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Users
{
    /// <summary>
    /// CA1032 is suppressed because the plain string-message constructors are not offered.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    [Serializable]
    public class UserDirectoryConnectorValueException : BackendException
    {
        public UserDirectoryConnectorValueException()
        {
        }

        public UserDirectoryConnectorValueException(Expression<Func<string>> localizedMessage, object dataObject = null) : base(localizedMessage, dataObject)
        {
        }

        public UserDirectoryConnectorValueException(LocalizedResource localizedMessage, object dataObject = null) : base(localizedMessage, dataObject)
        {
        }

        public UserDirectoryConnectorValueException(Expression<Func<string>> localizedMessage, Exception innerException, object dataObject = null) : base(localizedMessage, innerException, dataObject)
        {
        }

        public UserDirectoryConnectorValueException(LocalizedResource localizedMessage, Exception innerException, object dataObject = null) : base(localizedMessage, innerException, dataObject)
        {
        }

        /// <summary>
        /// Needed with [Serializable] so the exception can be rebuilt from serialized data.
        /// </summary>
        protected UserDirectoryConnectorValueException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
