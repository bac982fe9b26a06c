/*
 * Groups an EngineApp with the lists of added app objects, data segments and internals. Setting
 * SerializationContext pushes the flag to the app and to each item in every non-null list. Equals
 * accepts any instance of this type, and GetHashCode returns 0 so equal objects share a hash.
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
	public class EngineAppBundleAdded
	{
		[NonSerialized]
		private SerializationContextFlags _serializationContext;
		[DataMember(Name = "qApp")]
		public virtual EngineApp QApp { get; set; }

		[DataMember(Name = "qAddedAppObjects")]
		public virtual List<EngineAppObjectAdded> QAddedAppObjects { get; set; }

		[DataMember(Name = "qAddedAppDataSegments")]
		public virtual List<EngineAppDataSegmentAdded> QAddedAppDataSegments { get; set; }

		[DataMember(Name = "qAddedAppInternals")]
		public virtual List<EngineAppInternalAdded> QAddedAppInternals { get; set; }

		public SerializationContextFlags SerializationContext
		{
			get
			{
				return _serializationContext;
			}
			// Null lists are skipped, and only items already in a list get the new value.
			set
			{
				_serializationContext = value;
				if (QApp != null)
                    {
                    QApp.SerializationContext = value;
                }
				if (QAddedAppObjects != null)
					QAddedAppObjects.ForEach(x => x.SerializationContext = value);

				if (QAddedAppDataSegments != null)
					QAddedAppDataSegments.ForEach(x => x.SerializationContext = value);
				if (QAddedAppInternals != null)
					QAddedAppInternals.ForEach(x => x.SerializationContext = value);
			}
		}

		/// <summary>
		/// Type check only, so any two instances count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is EngineAppBundleAdded;
		}

		public override int GetHashCode()
		{
			return 0;
		}
	}
}
