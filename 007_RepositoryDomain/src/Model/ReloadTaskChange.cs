namespace Repository.Domain.Model
{
	using global::Repository.Domain.Attributes;
	using global::Repository.Domain.Model.Interfaces;
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Runtime.Serialization;
	using System.Security.Principal;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Converters;
	using Newtonsoft.Json.Linq;
	using Newtonsoft.Json.Schema;
	using Newtonsoft.Json.Serialization;


	/// <summary>
	/// Information about a change to a reload task.
	/// </summary>
	[DataContract]
	[Resource(Name="ReloadTaskChange", FullName="ReloadTaskChange", Operations=Operations.All)]
	public class ReloadTaskChange : AbstractSchemaPathObject
	{
		/// <summary>
		/// The reload task. When updating events, event IDs should be included, otherwise they would be recreated with new IDs.
		/// </summary>
		[DataMember(Name="task", IsRequired=false)]
		public virtual ReloadTask Task { get; set; }

		/// <summary>
		/// A list of composite event IDs to be deleted.
		/// </summary>
		[DataMember(Name="compositeEventsToDelete", IsRequired=false)]
		public virtual Guid[] CompositeEventsToDelete { get; set; }

		/// <summary>
		/// A list of schema event IDs to be deleted.
		/// </summary>
		[DataMember(Name="schemaEventsToDelete", IsRequired=false)]
		public virtual Guid[] SchemaEventsToDelete { get; set; }

		/// <summary>
		/// A list of composite events to create/update.
		/// </summary>
		[DataMember(Name="compositeEvents", IsRequired=false)]
		public virtual List<CompositeEvent> CompositeEvents { get; set; }

		/// <summary>
		/// A list of schema events to create/update.
		/// </summary>
		[DataMember(Name="schemaEvents", IsRequired=false)]
		public virtual List<SchemaEvent> SchemaEvents { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public ReloadTaskChange()
		{
			// Delete arrays start as zero-length arrays, not null, so an unchanged request carries
			// no deletions.
			this.CompositeEventsToDelete = new Guid[0];
			this.SchemaEventsToDelete = new Guid[0];
			// Create/update lists start empty; an event is only sent when a caller adds it.
			this.CompositeEvents = new List<CompositeEvent>();
			this.SchemaEvents = new List<SchemaEvent>();
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public ReloadTaskChange(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Runs after the chained constructors, so values from Copy replace the empty defaults.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public ReloadTaskChange(bool populateExtensively) : this()
		{
			// Init is a no-op with false; Task stays null unless pre-populated.
			Init(initOptional:false);
			if (populateExtensively)
			{ 
				// Sample population adds one task and one event of each kind; the delete arrays
				// stay empty.
				Task = new ReloadTask();
				CompositeEvents.Add(new CompositeEvent());
				SchemaEvents.Add(new SchemaEvent());
			}
		}


		/// <summary>
		/// Helper method to initialize optional complex type instances.
		/// </summary>
		public void Init(bool initOptional) 
		{
		}
	}
}
