/*
 * Describes one change to an app-internal item: an operation, the item's ID, and optionally the
 * full item payload. Setting SerializationContext pushes the same flags down to the nested item.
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
    public class EngineAppInternalChange
    {
        [DataMember(Name = "qOperation")]
        public QOperationEnum QOperation { get; set; }

        [DataMember(Name = "qItemID")]
        public Guid QItemID { get; set; }


        [DataMember(Name = "qItem")]
        public virtual EngineAppInternal QItem { get; set; }

        [NonSerialized]
        private SerializationContextFlags _serializationContext;

        public SerializationContextFlags SerializationContext
        {
            get { return this._serializationContext; }
            // Only an item that is already assigned receives the flags. An item assigned to QItem
            // later keeps its own flags.
            set { this._serializationContext = value;
                if (this.QItem != null) {
                    this.QItem.SerializationContext = value;
                }
            }
        }

        public override bool Equals(object obj)
        {
            var a = obj as EngineAppInternalChange;

            if (a != null)
            {
                // QItem takes no part in equality. Two changes with the same operation and item ID
                // match even if their payloads differ.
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
