/*
 * Carries an AppObject as a data-contract payload with engine-facing member names and copies it in
 * both directions. To reads the mapped properties of the entity into a new payload but leaves qApp
 * null. From writes the payload back onto an existing entity and resolves the nested app through
 * the supplied cache. Setting SerializationContext affects only this object, not qApp or owner.
 * Equals and GetHashCode cover the scalar, string, date and array members but leave out qApp and
 * owner.
 */
namespace Repository.Domain.Model
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using global::Repository.Domain.Attributes;

    using Garvovex.Sense.Common;
    using Garvovex.Sense.Common.Serialization;
    
    [ShadowObject]
    [DataContract]
    public class EngineAppObject
    {
        /// <summary>
        /// Every string member starts as an empty string rather than null, qSize starts at -1, and
        /// both flags start false. privileges, qApp and owner stay null until set. A serializer
        /// that skips constructors, as the data contract serializer does, will not apply these
        /// defaults.
        /// </summary>
        public EngineAppObject()
        {
            qEngineObjectID = "";
            qContentHash = "";
            qAttributes = "";
            title = "";
            description = "";
            qType = "";
            published = false;
            // publishTime is parsed from the fixed string with the invariant culture, so the
            // result does not depend on the machine's locale. It is then marked as UTC without
            // shifting its clock value.
            publishTime = DateTime.SpecifyKind((DateTime)TypeDescriptor.GetConverter(typeof(DateTime)).ConvertFromInvariantString("01/01/1753 00:00:00"), DateTimeKind.Utc);
            approved = false;
            qSize = -1;
            sourceObject = "";
            draftObject = "";
            qAppObjectBlobId = "";
        }
        
        [DataMember(Name = "qID")]
        public Guid qID { get; set; }

        [DataMember(Name = "qEngineObjectID")]
        public string qEngineObjectID { get; set; }

        [DataMember(Name = "qContentHash")]
        public string qContentHash { get; set; }

        [DataMember(Name = "qAttributes")]
        public string qAttributes { get; set; }

        [DataMember(Name = "title")]
        public string title { get; set; }

        [DataMember(Name = "description")]
        public string description { get; set; }

        [DataMember(Name = "qType")]
        public string qType { get; set; }

        /// <summary>
        /// To always sets this member to null. From handles both a null value and a set one.
        /// </summary>
        [DataMember(Name = "qApp")]
        public EngineApp qApp { get; set; }

        [DataMember(Name = "privileges")]
        public string[] privileges { get; set; }

        [DataMember(Name = "createdDate")]
        public DateTime createdDate { get; set; }

        [DataMember(Name = "modifiedDate")]
        public DateTime modifiedDate { get; set; }

        [DataMember(Name = "published")]
        public bool published { get; set; }

        [DataMember(Name = "publishTime")]
        public DateTime publishTime { get; set; }

        [DataMember(Name = "approved")]
        public bool approved { get; set; }

        /// <summary>
        /// Virtual, and unlike qApp it is assigned without conversion in both To and From.
        /// </summary>
        [DataMember(Name = "owner")]
        public virtual User owner { get; set; }

        [DataMember(Name = "qSize")]
        public long qSize { get; set; }

        [DataMember(Name = "sourceObject")]
        public string sourceObject { get; set; }

        [DataMember(Name = "draftObject")]
        public string draftObject { get; set; }

        [DataMember(Name = "qAppObjectBlobId")]
        public string qAppObjectBlobId { get; set; }

        /// <summary>
        /// This field is not a DataMember, so the data contract serializer does not write it. It
        /// holds the context flags that To copies from the entity.
        /// </summary>
        [NonSerialized]
        private SerializationContextFlags _serializationContext;

        public SerializationContextFlags SerializationContext
        {
            get { return this._serializationContext; }
            set { this._serializationContext = value; }
        }
        /// <summary>
        /// Builds a new payload by reading the entity, renaming as it goes: Name becomes title,
        /// ObjectType becomes qType and Size becomes qSize. qApp is set to null explicitly, so the
        /// entity's app never travels in this payload. The owner value is assigned directly.
        /// </summary>
        public static EngineAppObject To(AppObject src)
        {
            var dst = new EngineAppObject() ;

            dst.qID = src.ID;
            dst.qEngineObjectID = src.EngineObjectId;
            dst.qContentHash = src.ContentHash;
            dst.qAttributes = src.Attributes;
            dst.title = src.Name;
            dst.description = src.Description;
            dst.qType = src.ObjectType;
            dst.qApp = null;
            dst.privileges = src.Privileges;
            // Both dates are copied with whatever DateTimeKind the entity holds; only the
            // constructor's default publishTime is forced to UTC.
            dst.createdDate = src.CreatedDate;
            dst.modifiedDate = src.ModifiedDate;
            dst.published = src.Published;
            dst.publishTime = src.PublishTime;
            dst.approved = src.Approved;
            dst.owner = src.Owner;
            dst.qSize = src.Size;
            dst.sourceObject = src.SourceObject;
            dst.draftObject = src.DraftObject;
            dst.qAppObjectBlobId = src.AppObjectBlobId;
            dst.SerializationContext = src.SerializationContext;

            return dst;
        }

        /// <summary>
        /// Writes the payload onto an existing entity, mostly by direct assignment. The app is
        /// resolved through the cache or rebuilt from the payload. The owner is written only when
        /// the payload has one, so a null owner leaves the entity's current owner in place.
        /// </summary>
        public static void From(EngineAppObject src, AppObject dst, global::Repository.Domain.Model.Interfaces.ICachedEntity cache)
        {
            dst.ID = src.qID;
            dst.EngineObjectId = src.qEngineObjectID;
            dst.ContentHash = src.qContentHash;
            dst.Attributes = src.qAttributes;
            dst.Name = src.title;
            dst.Description = src.description;
            dst.ObjectType = src.qType;
            // A nested app is resolved in one of two ways. If the cache is initialized, the cached
            // App is used. If not, or if the cache lacks it, a new App is built from the payload.
            if (src.qApp != null) {
                if (cache.IsInitialized<global::Repository.Domain.Model.EngineAppObject>()) {
                    dst.App = cache.Get<global::Repository.Domain.Model.App>(src.qApp.qID);
                    if (dst.App == null) {
                        // The app is not in the cache, so it is built from the payload.
                        dst.App = new App();
                        EngineApp.From(src.qApp, dst.App, cache);
                    } else {
                        // A cached App is not assigned directly; the entity receives the value
                        // returned by ToMutable.
                        dst.App = dst.App.ToMutable();
                    }
                } else {
                    dst.App = new App();
                    EngineApp.From(src.qApp, dst.App, cache);
                }
            } else {
                // A payload without an app clears the entity's app rather than keeping the old
                // one.
                dst.App = null;
            }
            dst.Privileges = src.privileges;
            dst.CreatedDate = src.createdDate;
            dst.Published = src.published;
            dst.PublishTime = src.publishTime;
            dst.Approved = src.approved;
            if (src.owner != null) {
                dst.Owner = src.owner;
            }
            dst.Size = src.qSize;
            dst.SourceObject = src.sourceObject;
            dst.DraftObject = src.draftObject;
            dst.AppObjectBlobId = src.qAppObjectBlobId;
        }



        /// <summary>
        /// Compares every member except qApp and owner. The checks are nested, and the first
        /// mismatch falls through to false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var a = obj as EngineAppObject;

            if (a != null) {
                
                if (qID.Equals(a.qID)) {
                    // Each string member is compared null-safely with ordinal string equality. Two
                    // nulls match, one null does not, and values that differ only in letter case
                    // do not match.
                    if (qEngineObjectID == null ? a.qEngineObjectID == null : qEngineObjectID.Equals(a.qEngineObjectID)) {
                        if (qContentHash == null ? a.qContentHash == null : qContentHash.Equals(a.qContentHash)) {
                            if (qAttributes == null ? a.qAttributes == null : qAttributes.Equals(a.qAttributes)) {
                                if (title == null ? a.title == null : title.Equals(a.title)) {
                                    if (description == null ? a.description == null : description.Equals(a.description)) {
                                        if (qType == null ? a.qType == null : qType.Equals(a.qType)) {
                                            if (privileges == null ? a.privileges == null : privileges.Equals(a.privileges)) {
                                                if (createdDate.Equals(a.createdDate)) {
                                                    if (modifiedDate.Equals(a.modifiedDate)) {
                                                        if (published.Equals(a.published)) {
                                                            if (publishTime.Equals(a.publishTime)) {
                                                                if (approved.Equals(a.approved)) {
                                                                    if (qSize.Equals(a.qSize)) {
                                                                        if (sourceObject == null ? a.sourceObject == null : sourceObject.Equals(a.sourceObject)) {
                                                                            if (draftObject == null ? a.draftObject == null : draftObject.Equals(a.draftObject)) {
                                                                                if (qAppObjectBlobId == null ? a.qAppObjectBlobId == null : qAppObjectBlobId.Equals(a.qAppObjectBlobId)) {
                                                                                    return true;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Combines the same members that Equals checks. Each hash is multiplied by 397 and
            // XORed, with null references counting as 0, so payloads equal under Equals get equal
            // hashes.
            return qID.GetHashCode() * 397
                ^ 
                (qEngineObjectID != null ? qEngineObjectID.GetHashCode() : 0) * 397
                ^ 
                (qContentHash != null ? qContentHash.GetHashCode() : 0) * 397
                ^ 
                (qAttributes != null ? qAttributes.GetHashCode() : 0) * 397
                ^ 
                (title != null ? title.GetHashCode() : 0) * 397
                ^ 
                (description != null ? description.GetHashCode() : 0) * 397
                ^ 
                (qType != null ? qType.GetHashCode() : 0) * 397
                ^ 
                (privileges != null ? privileges.GetHashCode() : 0) * 397
                ^ 
                createdDate.GetHashCode() * 397
                ^ 
                modifiedDate.GetHashCode() * 397
                ^ 
                published.GetHashCode() * 397
                ^ 
                publishTime.GetHashCode() * 397
                ^ 
                approved.GetHashCode() * 397
                ^ 
                qSize.GetHashCode() * 397
                ^ 
                (sourceObject != null ? sourceObject.GetHashCode() : 0) * 397
                ^ 
                (draftObject != null ? draftObject.GetHashCode() : 0) * 397
                ^ 
                (qAppObjectBlobId != null ? qAppObjectBlobId.GetHashCode() : 0) * 397;
        }
    }
}
