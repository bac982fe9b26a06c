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
    /// Thrown when a creation token could not be given back after its entity was created.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class CreationTokenReleaseException : BackendException
    {
        public CreationTokenReleaseException()
            : base("The creation token could not be released.")
        {
        }


        protected CreationTokenReleaseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
