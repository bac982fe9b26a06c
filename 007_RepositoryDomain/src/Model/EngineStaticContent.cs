/*
 * Holds a file path and a URL path as a data-contract payload. Two instances are equal when both
 * paths match null-safely and ordinally, so paths that differ only in letter case do not match.
 * EngineStaticContentChange carries this type as its item.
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


    using Garvovex.Sense.Common;
    using Garvovex.Sense.Common.Serialization;

    using global::Repository.Domain.Attributes;

    [ShadowObject]
    [DataContract]
    public class EngineStaticContent
    {
        
        [DataMember(Name = "qFilePath")]
        public string QFilePath { get; set; }


        [DataMember(Name = "qUrlPath")]
        public string QUrlPath { get; set; }

        /// <summary>
        /// This field is not a DataMember. EngineStaticContentChange sets it when its own context
        /// is set and this object is its item.
        /// </summary>
        [NonSerialized]
        private SerializationContextFlags _serializationContext;

        public SerializationContextFlags SerializationContext
        {
            get { return this._serializationContext; }
            set { this._serializationContext = value; }
        }

        public override bool Equals(object obj)
        {
            var a = obj as EngineStaticContent;

            if (a != null) {
                if (QFilePath == null ? a.QFilePath == null : QFilePath.Equals(a.QFilePath)) {
                    if (QUrlPath == null ? a.QUrlPath == null : QUrlPath.Equals(a.QUrlPath)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Null paths count as 0; both terms are multiplied by 397 and XORed.
            return (QFilePath != null ? QFilePath.GetHashCode() : 0) * 397
                ^ 
                (QUrlPath != null ? QUrlPath.GetHashCode() : 0) * 397;
        }
    }
}
