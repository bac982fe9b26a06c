/*
 * Bundles one EngineExportApp with lists of exported objects, data connections, data segments and
 * internals into one data contract. The SerializationContext setter passes the value to the app
 * and to each element of every non-null list. Set it only after the members are populated.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.Common.Serialization;

namespace Repository.Domain.Model {
	[DataContract]
	[ShadowObject]
	public class EngineExportAppBundle
	{
		[DataMember(Name = "qApp")]
		public virtual EngineExportApp QApp { get; set; }
		[DataMember(Name = "qAppObjects")]
		public virtual List<EngineExportAppObject> QAppObjects { get; set; }
		[DataMember(Name = "qDataConnections")]
		public virtual List<EngineExportDataConnection> QDataConnections { get; set; }
		[DataMember(Name = "qAppDataSegments")]
		public virtual List<EngineExportAppDataSegment> QAppDataSegments { get; set; }
		[DataMember(Name = "qAppInternals")]
		public virtual List<EngineExportAppInternal> QAppInternals { get; set; }

        [NonSerialized]
        private SerializationContextFlags _serializationContext;
        /// <summary>
        /// Only the app and list elements present when the setter runs receive the value; null
        /// members are skipped.
        /// </summary>
        public SerializationContextFlags SerializationContext {
            get {
                return _serializationContext;
            }
            set {
                _serializationContext = value;

                if (this.QApp != null) QApp.SerializationContext = value;
                if (this.QAppObjects != null) QAppObjects.ForEach(x => x.SerializationContext = value);
                if (this.QDataConnections != null) QDataConnections.ForEach(x => x.SerializationContext = value);
                if (this.QAppDataSegments != null) QAppDataSegments.ForEach(x => x.SerializationContext = value);
                if (this.QAppInternals != null) QAppInternals.ForEach(x => x.SerializationContext = value);
            }
        }

		/// <summary>
		/// Content plays no part in equality: every bundle equals every other, and all hash to 0.
		/// </summary>
		public override bool Equals(object obj) {
			return obj is EngineExportAppBundle;
		}

		public override int GetHashCode() {
			return 0;
		}
	}
}
