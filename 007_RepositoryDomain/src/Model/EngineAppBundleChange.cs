/*
 * Groups an EngineApp with lists of change entries for its objects, data connections, data
 * segments, internals and static content. The SerializationContext setter stores the flag and
 * copies it to the app and to each entry in every non-null list, so one assignment on the bundle
 * covers the whole graph. Equals matches any other instance of this type, and GetHashCode returns
 * the constant 0 to stay consistent with it.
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
	public class EngineAppBundleChange
	{
		[NonSerialized]
		private SerializationContextFlags _serializationContext;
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

		/// <summary>
		/// Included in the context cascade like the other change lists.
		/// </summary>
		[DataMember(Name = "qChangedStaticContent")]
		public virtual List<EngineStaticContentChange> QChangedStaticContent { get; set; }

		public SerializationContextFlags SerializationContext
		{
			get
			{
				return _serializationContext;
			}
			// Reaches only entries present when it runs; entries added later keep their own flag.
			set
			{
				_serializationContext = value;
				if (QApp != null)
                    {
                    QApp.SerializationContext = value;
                }
				if (QChangedObjects != null)
					QChangedObjects.ForEach(x => x.SerializationContext = value);
				if (QChangedDataConnections != null)
					QChangedDataConnections.ForEach(x => x.SerializationContext = value);
				if (QChangedAppDataSegments != null)
					QChangedAppDataSegments.ForEach(x => x.SerializationContext = value);
				if (QChangedAppInternals != null)
					QChangedAppInternals.ForEach(x => x.SerializationContext = value);
				if (QChangedStaticContent != null)
					QChangedStaticContent.ForEach(x => x.SerializationContext = value);
			}
		}

		/// <summary>
		/// Ignores every member, so two change bundles with different contents are still equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is EngineAppBundleChange;
		}

		public override int GetHashCode()
		{
			return 0;
		}
	}
}
