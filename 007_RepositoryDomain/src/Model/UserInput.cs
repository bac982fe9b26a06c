using System;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

#pragma warning disable CS1591
namespace Repository.Domain.Model
{
	/// <summary>
	/// The UserInput
	/// </summary>
	[DataContract]
	[Resource(Name="UserInput", FullName="UserInput", Operations=Operations.All)]
	public class UserInput : AbstractSchemaPathObject
	{

		/// <summary>
		/// Gets or sets the type
		/// </summary>
		/// <value>The type</value>
		[DataMember(Name="type")]
		public System.String Type { get; set; }	
		/// <summary>
		/// Gets or sets the selectionSetID
		/// </summary>
		/// <value>The selectionSetID</value>
		[DataMember(Name="selectionSetID")]
		public System.Guid SelectionSetID { get; set; }	
		/// <summary>
		/// Gets or sets the actions
		/// </summary>
		/// <value>The actions</value>
		[DataMember(Name="actions")]
		public System.Int64 Actions { get; set; }	
		/// <summary>
		/// Gets or sets the limit
		/// </summary>
		/// <value>The limit</value>
		[DataMember(Name="limit")]
		public System.Int32 Limit { get; set; }	
		/// <summary>
		/// Gets or sets the userFilter
		/// </summary>
		/// <value>The userFilter</value>
		[DataMember(Name="userFilter")]
		public System.String UserFilter { get; set; }	


        /// <summary>
        /// Initialize new instance
        /// </summary>
        public UserInput() 
		{
			// Both strings start empty rather than null. SelectionSetID starts as Guid.Empty, and
			// Actions and Limit start at zero, so a zero Limit is also the value of an unset
			// field.
			Type = "";
			UserFilter = "";
		}

        /// <summary>
        /// Initialize using other object
        /// </summary>
        public UserInput(IRepositoryObject repositoryObject) : this(false) {
			// The defaults run first through this(false). Copy then overwrites them with values
			// taken from the source object.
			Copy(repositoryObject, this);
        }

        /// <summary>
        /// Initialize new instance with default objects if true
        /// </summary>
        /// <param name="populateExtensively"></param>
        public UserInput(bool populateExtensively) : this()
		{
			// The flag has no effect here. Both values produce the same defaults.
			Init(false);
		}


		/// <summary>
		/// After call constructor
		/// Initialize list objects, and optionally passed objects
		/// </summary>
		public void Init(bool initOptional)
		{
			
		}


	}
}
#pragma warning restore CS1591
