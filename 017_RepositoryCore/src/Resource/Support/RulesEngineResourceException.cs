/*
 * Exception type for the rules engine resource layer, with the four standard constructors,
 * including the protected serialization one that lets this [Serializable] type be rebuilt from
 * SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace Repository.Core.Resource.Support
{
    [Serializable]
    public class RulesEngineResourceException : Exception
    {
        public RulesEngineResourceException()
        {
        }

        public RulesEngineResourceException(string message) : base(message)
        {
        }

        public RulesEngineResourceException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected RulesEngineResourceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
