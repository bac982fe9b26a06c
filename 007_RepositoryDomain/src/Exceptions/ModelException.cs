/*
 * Exception for errors in the model's structure; RelationBuilder throws it when a navigational
 * property has no matching reference back from its related type.
 */
using System;
using System.Runtime.Serialization;

namespace Repository.Domain.Exceptions
{
    [Serializable]
    public class ModelException : Exception
    {
        public ModelException()
        {
        }

        public ModelException(string message)
            : base(message)
        {
        }

        public ModelException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that pairs with the Serializable attribute, so the exception
        /// can be rebuilt from serialized data.
        /// </summary>
        protected ModelException(SerializationInfo info, StreamingContext streamingContext)
            : base(info, streamingContext)
        {
        }
    }
}
