/*
 * Groups one EngineApp with lists of changed objects, data connections, data segments, internals
 * and static content into a single data contract. Setting SerializationContext pushes the value
 * down to the app and to each element of every non-null list. Because of that, set it after those
 * members are filled. Equality does not look at content.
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
	public class EngineAppChange
	{
		[DataMember(Name = "qApp")]
		public virtual EngineApp QApp { get; set; }
		[DataMember(Name = "qChangedObjects")]
		public virtual List<EngineAppObjectChange> QChangedObjects { get; set; }
		[DataMember(Name = "qChangedDataConnections")]
		public virtual List<EngineDataConnectionChange> QChangedDataConnections { get; set; }
		[DataMember(Name = "qChangedAppDataSegments")]
		public virtual List<EngineAppDataSegmentChange> QChangedAppDataSegments { get; set; }
		[DataMember(Name = "qChangedAppInternals")]
		public virtual List<EngineAppInternalChange> QChangedAppInternals { get; set; }
		[DataMember(Name = "qChangedStaticContent")]
		public virtual List<EngineStaticContentChange> QChangedStaticContent { get; set; }

        [NonSerialized]
        private SerializationContextFlags _serializationContext;
        /// <summary>
        /// A null QApp or a null list is skipped. Items added to a list after the setter runs keep
        /// their own context, since the getter only returns the stored field.
        /// </summary>
        public SerializationContextFlags SerializationContext {
            get {
                return _serializationContext;
            }
            set {
                _serializationContext = value;

                if (this.QApp != null) QApp.SerializationContext = value;
                if (this.QChangedObjects != null) QChangedObjects.ForEach(x => x.SerializationContext = value);
                if (this.QChangedDataConnections != null) QChangedDataConnections.ForEach(x => x.SerializationContext = value);
                if (this.QChangedAppDataSegments != null) QChangedAppDataSegments.ForEach(x => x.SerializationContext = value);
                if (this.QChangedAppInternals != null) QChangedAppInternals.ForEach(x => x.SerializationContext = value);
                if (this.QChangedStaticContent != null) QChangedStaticContent.ForEach(x => x.SerializationContext = value);
            }
        }

		/// <summary>
		/// Every EngineAppChange equals every other whatever it holds. GetHashCode returns 0 for
		/// all of them, which keeps the two methods consistent.
		/// </summary>
		public override bool Equals(object obj) {
			return obj is EngineAppChange;
		}

		public override int GetHashCode() {
			return 0;
		}
	}
}
