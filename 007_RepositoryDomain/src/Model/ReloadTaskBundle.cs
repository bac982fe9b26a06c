namespace Repository.Domain.Model
{
	using global::Repository.Domain.Attributes;
	using global::Repository.Domain.Model.Interfaces;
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
	/// A set of events for a reload task.
	/// </summary>
	[DataContract]
	[Resource(Name="ReloadTaskBundle", FullName="ReloadTaskBundle", Operations=Operations.All)]
	public class ReloadTaskBundle : AbstractSchemaPathObject
	{
		/// <summary>
		/// The reload task.
		/// </summary>
		[DataMember(Name="task", IsRequired=false)]
		public virtual ReloadTask Task { get; set; }

		/// <summary>
		/// A list of new composite events.
		/// </summary>
		[DataMember(Name="compositeEvents", IsRequired=false)]
		public virtual List<CompositeEvent> CompositeEvents { get; set; }

		/// <summary>
		/// A list of new schema events.
		/// </summary>
		[DataMember(Name="schemaEvents", IsRequired=false)]
		public virtual List<SchemaEvent> SchemaEvents { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public ReloadTaskBundle()
		{
			// Collections start empty rather than null, so callers can add events without a null
			// check.
			this.CompositeEvents = new List<CompositeEvent>();
			this.SchemaEvents = new List<SchemaEvent>();
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public ReloadTaskBundle(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// The chained constructor has already set empty lists; Copy then overwrites members
			// from the source object.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public ReloadTaskBundle(bool populateExtensively) : this()
		{
			// Init is called with false and currently does nothing, so optional complex members
			// stay null here.
			Init(initOptional:false);
			if (populateExtensively)
			{ 
				// populateExtensively fills one sample task and one of each event kind, giving
				// every child type a non-null instance.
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
