/*
 * Describes one change to a data connection: an operation, the connection's ID, and optionally the
 * full EngineDataConnection payload. Setting SerializationContext passes the flags to that
 * payload, which passes them on to its custom properties.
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
    public class EngineDataConnectionChange
    {
        [DataMember(Name = "qOperation")]
        public QOperationEnum QOperation { get; set; }

        [DataMember(Name = "qItemID")]
        public Guid QItemID { get; set; }


        [DataMember(Name = "qItem")]
        public virtual EngineDataConnection QItem { get; set; }

        [NonSerialized]
        private SerializationContextFlags _serializationContext;

        public SerializationContextFlags SerializationContext
        {
            get { return this._serializationContext; }
            // Only an item that is already assigned receives the flags; one assigned later keeps
            // its own.
            set { this._serializationContext = value;
                if (this.QItem != null) {
                    this.QItem.SerializationContext = value;
                }
            }
        }

        public override bool Equals(object obj)
        {
            var a = obj as EngineDataConnectionChange;

            if (a != null)
            {
                // QItem is ignored, so two changes with the same operation and item ID are equal
                // even when their payloads differ.
                if (QOperation.Equals(a.QOperation)) {
                    if (QItemID.Equals(a.QItemID)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the same two values that Equals compares, each multiplied by 397 and XORed.
            return QOperation.GetHashCode() * 397
                ^ QItemID.GetHashCode() * 397;
        }
    }
}
