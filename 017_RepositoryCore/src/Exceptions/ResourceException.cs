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
    /// Thrown by a resource when the request names nothing or more than one item. Reported as HTTP 400.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class ResourceException : BackendException
    {
        public ResourceException(Expression<Func<string>> localizedMessage, params object[] args)
            : base(new LocalizedResource(localizedMessage, args))
        {
        }


        protected ResourceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.BadRequest;
    }
}
