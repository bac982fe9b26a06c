/*
 * Data-contract types for sending synchronization batches between nodes. A TransactionObject
 * carries its source node, the set of nodes it has reached and a list of SyncObject entries. Each
 * SyncObject holds one serialized entity with its type, ID, dates and deleted flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using System.Globalization;

namespace Repository.Domain.Model.Synchronization
{
    [DataContract]
    public class SyncObject
    {
        [DataMember(Name = "serializedEntity")]
        public string SerializedEntity { get; set; }

        [DataMember(Name = "type")]
        public string Type { get; set; }

        [DataMember(Name = "id")]
        public Guid ID { get; set; }

        [DataMember(Name = "createdDate")]
        public DateTime CreatedDate { get; set; }

        [DataMember(Name = "modifiedDate")]
        public DateTime ModifiedDate { get; set; }

        [DataMember(Name = "deleted")]
        public bool Deleted { get; set; }

        public SyncObject()
        {
            SerializedEntity = string.Empty;
            Type = string.Empty;
            ID = Guid.Empty;
            // Both dates default to the SQLMinValue from DateTimeUtilities.
            CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            Deleted = false;
        }
    }

    [DataContract]
    public class TransactionObject
    {
        [DataMember(Name = "id")]
        public Guid ID { get; set; }

        [DataMember(Name = "minReqMark")]
        public bool MinReqMark { get; set; }

        [DataMember(Name = "sourceNode")]
        public Guid SourceNode { get; set; }

        //Nodes that this transacton has been sent to already.
        [DataMember(Name = "nodesHit")]
        public HashSet<Guid> NodesHit { get; set; }

        [DataMember(Name = "syncObjects")]
        public IList<SyncObject> SyncObjects { get; set; }

        public TransactionObject()
        {
            // Every new transaction gets a fresh random ID.
            ID = Guid.NewGuid();
            MinReqMark = false;
            SourceNode = Guid.Empty;
            // NodesHit and SyncObjects start null, so callers must assign collections before
            // adding to them.
            NodesHit = null;
            SyncObjects = null;
        }

        public override string ToString()
        {
            // Formats with the invariant culture. Each sync object prints as [Type:ID] and the
            // entries are joined by commas; an empty list prints nothing after the label, and a
            // null list prints "null".
            return string.Format(CultureInfo.InvariantCulture, "id: {0}, source node: {1}, sync objects: {2}",
                ID,
                SourceNode,
                SyncObjects != null ? string.Join(",", SyncObjects.Select(x=>string.Concat("[", x.Type, ":", x.ID.ToString(), "]"))) : "null");
        }
    }
}
