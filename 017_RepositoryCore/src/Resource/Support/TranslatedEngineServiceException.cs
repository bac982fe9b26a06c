using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Resource.Support
{
    /// <summary>
    /// An engine service error given a localized message by LocalizationSupport; the engine's own
    /// exception stays as the inner exception.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class TranslatedEngineServiceException : BackendException
    {
        public TranslatedEngineServiceException(Expression<Func<string>> localizedMessage, Exception innerException)
            : base(localizedMessage, innerException)
        {
        }

        protected TranslatedEngineServiceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
