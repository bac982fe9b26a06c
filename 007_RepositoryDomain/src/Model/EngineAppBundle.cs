/*
 * Groups one EngineApp with lists of its objects, data connections, data segments and internals
 * for serialization. Setting SerializationContext copies the flag to the app and to every item in
 * each non-null list. Equals treats any two bundles as equal whatever they contain, and
 * GetHashCode returns a constant to match.
 */
using Garvovex.Sense.Common.Serialization;
using Repository.Domain.Attributes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
	[DataContract]
	[ShadowObject]
	public class EngineAppBundle
	{
		[NonSerialized]
		private SerializationContextFlags _serializationContext;
		[DataMember(Name = "qApp")]
		public virtual EngineApp QApp { get; set; }

		[DataMember(Name = "qAppObjects")]
		public virtual List<EngineAppObject> QAppObjects { get; set; }

		[DataMember(Name = "qDataConnections")]
		public virtual List<EngineDataConnection> QDataConnections { get; set; }

		[DataMember(Name = "qAppDataSegments")]
		public virtual List<EngineAppDataSegment> QAppDataSegments { get; set; }

		[DataMember(Name = "qAppInternals")]
		public virtual List<EngineAppInternal> QAppInternals { get; set; }


		public SerializationContextFlags SerializationContext
		{
			get
			{
				return _serializationContext;
			}
			// Only children present at the moment of the call are updated, so fill the bundle
			// before setting the context.
			set
			{
				_serializationContext = value;
				if (QApp != null)
                    {
                    QApp.SerializationContext = value;
                }
				if (QAppObjects != null)
					QAppObjects.ForEach(x => x.SerializationContext = value);
				if (QDataConnections != null)
					QDataConnections.ForEach(x => x.SerializationContext = value);
				if (QAppDataSegments != null)
					QAppDataSegments.ForEach(x => x.SerializationContext = value);
				if (QAppInternals != null)
					QAppInternals.ForEach(x => x.SerializationContext = value);
			}
		}

		/// <summary>
		/// Content is ignored: any EngineAppBundle equals any other, and null or another type gives
		/// false.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is EngineAppBundle;
		}

		public override int GetHashCode()
		{
			return 0;
		}
	}
}
