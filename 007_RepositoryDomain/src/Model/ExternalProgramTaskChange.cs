using System;
using System.Resources;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;

namespace Repository.Domain.Model
{
    /// <sumarrry>Updates the details of an external program task. See ExternalProgramTaskBundle</sumarrry>
    [Resource(Name = "ExternalProgramTaskChange", FullName = "ExternalProgramTaskChange", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class ExternalProgramTaskChange : AbstractSchemaPathObject
    {
        /// <summary>
        /// The external program task to be updated.
        /// </summary>
        [DataMember(Name = "task")]
        public virtual ExternalProgramTask Task { get; set; }

        /// <summary>
        /// Identifiers of composite events to be removed from the external program task.
        /// </summary>
        [DataMember(Name = "compositeEventsToDelete")]
        public virtual Guid[] CompositeEventsToDelete { get; set; }

        /// <summary>
        /// Identifiers of schema events to be removed from the external program task.
        /// </summary>
        [DataMember(Name = "schemaEventsToDelete")]
        public virtual Guid[] SchemaEventsToDelete { get; set; }

        /// <summary>
        /// New composite events to be added to the external program task.
        /// </summary>
        [DataMember(Name = "compositeEvents")]
        public virtual System.Collections.Generic.List<CompositeEvent> CompositeEvents { get; set; }

        /// <summary>
        /// New schema events to be added to the external program task.
        /// </summary>
        [DataMember(Name = "schemaEvents")]
        public virtual System.Collections.Generic.List<SchemaEvent> SchemaEvents { get; set; }

        public ExternalProgramTaskChange()
        {
            // The delete arrays start as zero-length arrays, so an unset change removes no events
            // and never carries null identifier lists.
            CompositeEventsToDelete = new Guid[0];
            SchemaEventsToDelete = new Guid[0];
            CompositeEvents = new System.Collections.Generic.List<CompositeEvent>();
            SchemaEvents = new System.Collections.Generic.List<SchemaEvent>();
        }

        /// <summary>
        /// A new instance of ExternalProgramTaskChange class based on an instance of a <c>Repository.Domain.Model.ExternalProgramTaskChange</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.ExternalProgramTaskChange</c> class.</param>
        public ExternalProgramTaskChange(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of ExternalProgramTaskChange class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public ExternalProgramTaskChange(bool populateExtensively)
            : this()
        {
            Init(false);
			// Only Task and the add lists get sample entries. The delete arrays stay empty, so a
			// fully populated instance deletes nothing.
			if (populateExtensively)
			{
			    // Task stays null unless populateExtensively is set, so code reading a
			    // default-built change must handle a missing task.
			    Task = new ExternalProgramTask();
                CompositeEvents.Add(new CompositeEvent());
                SchemaEvents.Add(new SchemaEvent());
			}
        }

        public void Init(bool initOptional)
        {
        }

    }
}
