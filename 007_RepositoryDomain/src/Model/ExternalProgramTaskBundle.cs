using System.Resources;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Contains the details of an external program task that is to be executed. The external program task is linked to composite and schema events. 
    /// The events are used to decide which times the external program task should be executed.
    /// </summary>    
    /// <seealso cref="ExternalProgramTask"/>
    /// <seealso cref="CompositeEvent"/>
    /// <seealso cref="SchemaEvent"/>
    [Resource(Name = "ExternalProgramTaskBundle", FullName = "ExternalProgramTaskBundle", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class ExternalProgramTaskBundle : AbstractSchemaPathObject
    {
        /// <summary>
        /// The external program task to be executed.
        /// </summary>
        [DataMember(Name = "task")]
        public virtual ExternalProgramTask Task { get; set; }

        /// <summary>
        /// An array of composite events linked to the program task. The composite event is applied to the schema events of the same index position in the array if both a composite and schema
        /// event is provided. If only a composite event is provided that does not have a schema event, a new schema event will be generated behind the scenes.
        /// </summary>
        [DataMember(Name = "compositeEvents")]
        public virtual System.Collections.Generic.List<CompositeEvent> CompositeEvents { get; set; }

        /// <summary>
        /// An array of schema events linked to the program task. 
        /// </summary>
        [DataMember(Name = "schemaEvents")]
        public virtual System.Collections.Generic.List<SchemaEvent> SchemaEvents { get; set; }

        public ExternalProgramTaskBundle()
        {
            // Both event lists start empty rather than null. Callers can therefore add events
            // straight away, and an empty bundle serializes as empty arrays.
            CompositeEvents = new System.Collections.Generic.List<CompositeEvent>();
            SchemaEvents = new System.Collections.Generic.List<SchemaEvent>();
        }

        /// <summary>
        /// A new instance of ExternalProgramTaskBundle class based on an instance of a <c>Repository.Domain.Model.ExternalProgramTaskBundle</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.ExternalProgramTaskBundle</c> class.</param>
        public ExternalProgramTaskBundle(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of ExternalProgramTaskBundle class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public ExternalProgramTaskBundle(bool populateExtensively)
            : this()
        {
            Init(false);
			// With populateExtensively set, one task and one event of each kind are created,
			// giving a fully shaped sample object. This keeps index 0 of CompositeEvents aligned
			// with index 0 of SchemaEvents.
			if (populateExtensively)
			{
			    Task = new ExternalProgramTask();
                // The composite and schema events are added as a pair, so the two lists keep the
                // same length, matching the index pairing described on CompositeEvents.
                CompositeEvents.Add(new CompositeEvent());
                SchemaEvents.Add(new SchemaEvent());
			}
        }

        public void Init(bool initOptional)
        {
        }

    }
}
