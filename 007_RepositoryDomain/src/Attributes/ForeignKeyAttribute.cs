using System;
using System.Runtime.Serialization;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Annotation for ForeignKey Properties of entity
    /// </summary>
    [DataContract]
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ForeignKeyAttribute : Attribute
    {
        /// <summary>
        /// The target entity type of the annotated foreign key.
        /// </summary>
        public Type ForeignType { get; set; }
        /// <summary>
        /// Defaults to false, meaning the key is required.
        /// </summary>
        public bool Optional { get; set; }
    }
}
