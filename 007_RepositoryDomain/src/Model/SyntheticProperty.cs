using System;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

#pragma warning disable CS1591
namespace Repository.Domain.Model
{
	/// <summary>
	/// The SyntheticProperty
	/// </summary>
	[DataContract]
	[Resource(Name="SyntheticProperty", FullName="SyntheticProperty", Operations=Operations.All)]
	public class SyntheticProperty : AbstractSchemaPathObject
	{

		/// <summary>
		/// Gets or sets the name
		/// </summary>
		/// <value>The name</value>
		[DataMember(Name="name")]
		public System.String Name { get; set; }	
		/// <summary>
		/// Gets or sets the value
		/// </summary>
		/// <value>The value</value>
		[DataMember(Name="value")]
		public System.Object Value { get; set; }	
		/// <summary>
		/// Gets or sets the valueIsDifferent
		/// </summary>
		/// <value>The valueIsDifferent</value>
		[DataMember(Name="valueIsDifferent")]
		public System.Boolean ValueIsDifferent { get; set; }	
		/// <summary>
		/// Gets or sets the valueIsModified
		/// </summary>
		/// <value>The valueIsModified</value>
		[DataMember(Name="valueIsModified")]
		public System.Boolean ValueIsModified { get; set; }	


        /// <summary>
        /// Initialize new instance
        /// </summary>
        public SyntheticProperty() 
		{
			// Every member is set explicitly to its language default. Name and Value are null, not
			// empty, so a blank name and an unset one can be told apart.
			Name = null;
			Value = null;
			ValueIsDifferent = false;
			ValueIsModified = false;
		}

        /// <summary>
        /// Initialize using other object
        /// </summary>
        public SyntheticProperty(IRepositoryObject repositoryObject) : this(false) {
			// The defaults and Init(false) run first through this(false), and Copy then overwrites
			// them with values from the source.
			Copy(repositoryObject, this);
        }

        /// <summary>
        /// Initialize new instance with default objects if true
        /// </summary>
        /// <param name="populateExtensively"></param>
        public SyntheticProperty(bool populateExtensively) : this()
		{
			// populateExtensively is ignored. This type holds no nested objects, so both flag
			// values give the same result.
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
