using System;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Exceptions
{
    /// <summary>
    /// Thrown when a repository transaction cannot be completed; TransactionUtility rolls back and reports it as a persistence failure.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class TransactionException : BackendException
    {
        public TransactionException()
            : base(string.Empty)
        {
        }

        public TransactionException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }


        protected TransactionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
