/*
 * Carries a DataConnection as a data-contract payload with engine-facing member names and copies
 * it in both directions. To reads the entity into a new payload, mapping Connectionstring to
 * qConnectStatement and leaving the custom property list unset. From writes the payload back onto
 * an existing entity. Setting SerializationContext passes the flags to every custom property
 * present at that moment. Equals and GetHashCode cover every member except the custom property
 * list.
 */
namespace Repository.Domain.Model
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using global::Repository.Domain.Attributes;

    using Garvovex.Sense.Common;
    using Garvovex.Sense.Common.Serialization;

    [ShadowObject]
    [DataContract]
    public class EngineDataConnection
    {
        /// <summary>
        /// Every string member starts empty rather than null. privileges and the custom property
        /// list stay null, and the two enums keep their default values. A serializer that skips
        /// constructors will not apply these defaults.
        /// </summary>
        public EngineDataConnection()
        {
            qName = "";
            qConnectStatement = "";
            qType = "";
            qUsername = "";
            qPassword = "";
            qEngineObjectID = "";
        }
        
        [DataMember(Name = "qID")]
        public Guid qID { get; set; }

        [DataMember(Name = "qName")]
        public string qName { get; set; }

        [DataMember(Name = "qConnectStatement")]
        public string qConnectStatement { get; set; }

        [DataMember(Name = "qType")]
        public string qType { get; set; }

        [DataMember(Name = "qUsername")]
        public string qUsername { get; set; }

        [DataMember(Name = "qPassword")]
        public string qPassword { get; set; }

        /// <summary>
        /// qLogOn and qArchitecture are enums copied straight from the entity and back, and Equals
        /// compares them by value.
        /// </summary>
        [DataMember(Name = "qLogOn")]
        public LogOnEnum qLogOn { get; set; }

        [DataMember(Name = "qArchitecture")]
        public ArchitectureEnum qArchitecture { get; set; }

        [DataMember(Name = "createdDate")]
        public DateTime createdDate { get; set; }

        [DataMember(Name = "modifiedDate")]
        public DateTime modifiedDate { get; set; }

        [DataMember(Name = "privileges")]
        public string[] privileges { get; set; }

        [DataMember(Name = "qEngineObjectID")]
        public string qEngineObjectID { get; set; }

        /// <summary>
        /// Virtual. To does not fill it and From does not read it; it only receives context flags
        /// through the SerializationContext setter.
        /// </summary>
        [DataMember(Name = "qCustomProperties")]
        public virtual List<EngineCustomProperty> QCustomProperties { get; set; }

        [NonSerialized]
        private SerializationContextFlags _serializationContext;

        public SerializationContextFlags SerializationContext
        {
            get { return this._serializationContext; }
            // Flags reach only the properties already in the list, and a null list is skipped. A
            // list assigned later, or items added later, keep their own flags.
            set { this._serializationContext = value;
                if (this.QCustomProperties != null) {
                    this.QCustomProperties.ForEach(x => x.SerializationContext = value);
                }
            }
        }

        /// <summary>
        /// Builds a new payload from the entity, assigning each member directly. Setting the
        /// context at the end reaches no custom properties, because the list is still null on a
        /// payload fresh from the constructor.
        /// </summary>
        public static EngineDataConnection To(DataConnection src)
        {
            var dst = new EngineDataConnection() ;

            dst.qID = src.ID;
            dst.qName = src.Name;
            dst.qConnectStatement = src.Connectionstring;
            dst.qType = src.Type;
            dst.qUsername = src.Username;
            dst.qPassword = src.Password;
            dst.qLogOn = src.LogOn;
            dst.qArchitecture = src.Architecture;
            dst.createdDate = src.CreatedDate;
            dst.modifiedDate = src.ModifiedDate;
            dst.privileges = src.Privileges;
            dst.qEngineObjectID = src.EngineObjectId;
            dst.SerializationContext = src.SerializationContext;

            return dst;
        }

        /// <summary>
        /// Writes the payload's values onto an existing entity, mapping qConnectStatement back to
        /// Connectionstring. Custom properties are not transferred.
        /// </summary>
        public static void From(EngineDataConnection src, DataConnection dst, global::Repository.Domain.Model.Interfaces.ICachedEntity cache)
        {
            dst.ID = src.qID;
            dst.Name = src.qName;
            dst.Connectionstring = src.qConnectStatement;
            dst.Type = src.qType;
            dst.Username = src.qUsername;
            dst.Password = src.qPassword;
            dst.LogOn = src.qLogOn;
            dst.Architecture = src.qArchitecture;
            dst.CreatedDate = src.createdDate;
            dst.Privileges = src.privileges;
            dst.EngineObjectId = src.qEngineObjectID;
        }

        public override bool Equals(object obj)
        {
            var a = obj as EngineDataConnection;

            if (a != null) {
                
                // Checks the members one by one and returns false at the first mismatch. Strings
                // compare null-safely and ordinally, with two nulls counting as equal.
                if (qID.Equals(a.qID)) {
                    if (qName == null ? a.qName == null : qName.Equals(a.qName)) {
                        if (qConnectStatement == null ? a.qConnectStatement == null : qConnectStatement.Equals(a.qConnectStatement)) {
                            if (qType == null ? a.qType == null : qType.Equals(a.qType)) {
                                if (qUsername == null ? a.qUsername == null : qUsername.Equals(a.qUsername)) {
                                    if (qPassword == null ? a.qPassword == null : qPassword.Equals(a.qPassword)) {
                                        if (qLogOn.Equals(a.qLogOn)) {
                                            if (qArchitecture.Equals(a.qArchitecture)) {
                                                if (createdDate.Equals(a.createdDate)) {
                                                    if (modifiedDate.Equals(a.modifiedDate)) {
                                                        if (privileges == null ? a.privileges == null : privileges.Equals(a.privileges)) {
                                                            if (qEngineObjectID == null ? a.qEngineObjectID == null : qEngineObjectID.Equals(a.qEngineObjectID)) {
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

            return false;
        }

        public override int GetHashCode()
        {
            // Combines the same members that Equals checks. Each hash is multiplied by 397 and
            // XORed, with null references counting as 0, so connections equal under Equals hash
            // alike.
            return qID.GetHashCode() * 397
                ^ 
                (qName != null ? qName.GetHashCode() : 0) * 397
                ^ 
                (qConnectStatement != null ? qConnectStatement.GetHashCode() : 0) * 397
                ^ 
                (qType != null ? qType.GetHashCode() : 0) * 397
                ^ 
                (qUsername != null ? qUsername.GetHashCode() : 0) * 397
                ^ 
                (qPassword != null ? qPassword.GetHashCode() : 0) * 397
                ^ 
                qLogOn.GetHashCode() * 397
                ^ 
                qArchitecture.GetHashCode() * 397
                ^ 
                createdDate.GetHashCode() * 397
                ^ 
                modifiedDate.GetHashCode() * 397
                ^ 
                (privileges != null ? privileges.GetHashCode() : 0) * 397
                ^ 
                (qEngineObjectID != null ? qEngineObjectID.GetHashCode() : 0) * 397;
        }
    }
}
