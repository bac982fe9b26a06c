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
    /// Thrown when certificates are asked for a machine name that cannot be used in a certificate. Reported as HTTP 400.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class IllegalMachineNameException : BackendException
    {
        public IllegalMachineNameException(string message)
            : base(message)
        {
        }


        protected IllegalMachineNameException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.BadRequest;
    }
}
