/*
 * Describes one change to an app object: an operation, the item's ID, and optionally the full
 * EngineAppObject payload. Setting SerializationContext pushes the flags down to that nested item.
 * Equality looks only at the operation and the item ID.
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
    public class EngineAppObjectChange
    {
        [DataMember(Name = "qOperation")]
        public QOperationEnum QOperation { get; set; }

        [DataMember(Name = "qItemID")]
        public Guid QItemID { get; set; }


        [DataMember(Name = "qItem")]
        public virtual EngineAppObject QItem { get; set; }

        [NonSerialized]
        private SerializationContextFlags _serializationContext;

        public SerializationContextFlags SerializationContext
        {
            get { return this._serializationContext; }
            // Only an item that is already assigned receives the flags. An item assigned to QItem
            // afterwards keeps its own flags.
            set { this._serializationContext = value;
                if (this.QItem != null) {
                    this.QItem.SerializationContext = value;
                }
            }
        }

        public override bool Equals(object obj)
        {
            var a = obj as EngineAppObjectChange;

            if (a != null)
            {
                // QItem is ignored here. Changes with the same operation and item ID match even
                // when their payloads differ.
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
            return QOperation.GetHashCode() * 397
                ^ QItemID.GetHashCode() * 397;
        }
    }
}
