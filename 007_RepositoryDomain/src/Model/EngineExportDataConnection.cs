/*
 * Mirrors a DataConnection as a data contract whose members serialize under q-prefixed names. To
 * builds an export copy from a DataConnection, including its serialization context flags. From
 * writes the nine contract fields back onto an existing DataConnection and leaves that target's
 * serialization context as it was. Equals and GetHashCode work over those same nine members, so
 * two copies built from matching sources compare equal.
 */
using System;
using System.Runtime.Serialization;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    [DataContract]
    [ShadowObject]
    public class EngineExportDataConnection 
    {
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

        [DataMember(Name = "qLogOn")]
        public LogOnEnum qLogOn { get; set; }

        [DataMember(Name = "qArchitecture")]
        public ArchitectureEnum qArchitecture { get; set; }

        [DataMember(Name = "qEngineObjectID")]
        public string qEngineObjectID { get; set; }

        /// <summary>
        /// Kept out of every serialized form: it has no DataMember for the contract, and
        /// [NonSerialized] also excludes it from field-based formatters.
        /// </summary>
        [NonSerialized]
        private SerializationContextFlags _serializationContext;

        public SerializationContextFlags SerializationContext
        {
            get { return _serializationContext; }
            set { _serializationContext = value; }
        }

        /// <summary>
        /// Copies each source property to its q-member, with Connectionstring going to
        /// qConnectStatement. The source members are read directly, so a null src throws
        /// NullReferenceException.
        /// </summary>
        public static EngineExportDataConnection To(DataConnection src)
        {
            var dataConnection = new EngineExportDataConnection
            {
                qID = src.ID,
                qName = src.Name,
                qConnectStatement = src.Connectionstring,
                qType = src.Type,
                qUsername = src.Username,
                qPassword = src.Password,
                qLogOn = src.LogOn,
                qArchitecture = src.Architecture,
                qEngineObjectID = src.EngineObjectId,
                SerializationContext = src.SerializationContext
            };
            return dataConnection;
        }

        /// <summary>
        /// Starts every string member as empty rather than null; qID starts as Guid.Empty and the
        /// two enums at their default values.
        /// </summary>
        public EngineExportDataConnection()
        {
            qName = "";
            qConnectStatement = "";
            qType = "";
            qUsername = "";
            qPassword = "";
            qEngineObjectID = "";
        }

        /// <summary>
        /// Overwrites nine properties of dst from src, mapping qConnectStatement back to
        /// Connectionstring; dst's SerializationContext is not touched.
        /// </summary>
        public static void From(EngineExportDataConnection src, DataConnection dst, ICachedEntity cache)
        {
            dst.ID = src.qID;
            dst.Name = src.qName;
            dst.Connectionstring = src.qConnectStatement;
            dst.Type = src.qType;
            dst.Username = src.qUsername;
            dst.Password = src.qPassword;
            dst.LogOn = src.qLogOn;
            dst.Architecture = src.qArchitecture;
            dst.EngineObjectId = src.qEngineObjectID;
        }

        /// <summary>
        /// Strings compare ordinally, and null matches only null. SerializationContext is not
        /// compared, so instances that differ only in it are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as EngineExportDataConnection;
            return other != null &&
                    qID.Equals(other.qID) &&
                    (qName == null ? other.qName == null : qName.Equals(other.qName)) &&
                    (qConnectStatement == null ? other.qConnectStatement == null : qConnectStatement.Equals(other.qConnectStatement)) &&
                    (qType == null ? other.qType == null : qType.Equals(other.qType)) &&
                    (qUsername == null ? other.qUsername == null : qUsername.Equals(other.qUsername)) &&
                    (qPassword == null ? other.qPassword == null : qPassword.Equals(other.qPassword)) &&
                    qLogOn.Equals(other.qLogOn) &&
                    qArchitecture.Equals(other.qArchitecture) &&
                    (qEngineObjectID == null ? other.qEngineObjectID == null : qEngineObjectID.Equals(other.qEngineObjectID));
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each member's hash is multiplied by 397 before it is XORed in, since * binds
                // tighter than ^; null strings contribute 0. unchecked lets the products wrap
                // instead of throwing even under checked compilation.
                var hashCode = qID.GetHashCode() * 397;
                hashCode = hashCode ^ (qName != null ? qName.GetHashCode() : 0) * 397;
                hashCode = hashCode ^ (qConnectStatement != null ? qConnectStatement.GetHashCode() : 0) * 397;
                hashCode = hashCode ^ (qType != null ? qType.GetHashCode() : 0) * 397;
                hashCode = hashCode ^ (qUsername != null ? qUsername.GetHashCode() : 0) * 397;
                hashCode = hashCode ^ (qPassword != null ? qPassword.GetHashCode() : 0) * 397;
                hashCode = hashCode ^ qLogOn.GetHashCode() * 397;
                hashCode = hashCode ^ qArchitecture.GetHashCode() * 397;
                hashCode = hashCode ^ (qEngineObjectID != null ? qEngineObjectID.GetHashCode() : 0) * 397;
                return hashCode;
            }
        }

    }
}
