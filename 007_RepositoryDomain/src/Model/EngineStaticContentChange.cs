/*
 * Describes one change to static content as an operation plus an optional content payload, with no
 * separate item ID. Setting SerializationContext also sets it on the item, if one is present.
 */
namespace Repository.Domain.Model
{
    using System;
    using System.Data.Common;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.SqlClient;
    using System.Linq.Expressions;
    using System.Runtime.Serialization;

    using Garvovex.Sense.Common.Logging;
    using Garvovex.Sense.Common.Serialization;

    using global::Repository.Domain.Attributes;
    

    [ShadowObject]
    [DataContract]
    public class EngineStaticContentChange
    {
        [DataMember(Name = "qOperation")]
        public QOperationEnum QOperation { get; set; }

        [DataMember(Name = "qItem")]
        public virtual EngineStaticContent QItem { get; set; }

        [NonSerialized]
        private SerializationContextFlags _serializationContext;

        public SerializationContextFlags SerializationContext
        {
            get { return this._serializationContext; }
            // An item assigned after this setter runs does not receive the flags.
            set { this._serializationContext = value;
                if (this.QItem != null) {
                    this.QItem.SerializationContext = value;
                }
            }
        }

        public override bool Equals(object obj)
        {
            var a = obj as EngineStaticContentChange;

            if (a != null)
            {
                // Only the operation is compared, so any two changes with the same operation are
                // equal whatever their items.
                if (QOperation.Equals(a.QOperation)) {
                    return true;
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Hashes only the operation, matching Equals.
            return QOperation.GetHashCode() * 397;
        }
    }
}
