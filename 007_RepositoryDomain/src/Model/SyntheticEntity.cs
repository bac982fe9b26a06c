using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

#pragma warning disable CS1591
namespace Repository.Domain.Model
{
	/// <summary>
	/// The SyntheticEntity
	/// </summary>
	[DataContract]
	[Resource(Name="SyntheticEntity", FullName="SyntheticEntity", Operations=Operations.All)]
	public class SyntheticEntity : AbstractSchemaPathObject
	{

		/// <summary>
		/// Gets or sets the name
		/// </summary>
		/// <value>The name</value>
		[DataMember(Name="name")]
		public System.String Name { get; set; }	
		/// <summary>
		/// Gets or sets the type
		/// </summary>
		/// <value>The type</value>
		[DataMember(Name="type")]
		public System.String Type { get; set; }	
		/// <summary>
		/// Gets or sets the access
		/// </summary>
		/// <value>The access</value>
		[DataMember(Name="access")]
		public virtual List<System.String> Access { get; set; }	
		/// <summary>
		/// Gets or sets the children
		/// </summary>
		/// <value>The children</value>
		[DataMember(Name="children")]
		public virtual List<SyntheticEntity> Children { get; set; }	
		/// <summary>
		/// Gets or sets the properties
		/// </summary>
		/// <value>The properties</value>
		[DataMember(Name="properties")]
		public virtual List<SyntheticProperty> Properties { get; set; }	


        /// <summary>
        /// Initialize new instance
        /// </summary>
        public SyntheticEntity() 
		{
			// Name starts empty but Type starts null, so callers telling "unset" from "blank" see
			// different values for the two strings.
			Name = "";
			Type = null;
			// All three lists start empty rather than null, so Add and enumeration work on a fresh
			// entity without null checks.
			Access = new List<System.String>();
			Children = new List<SyntheticEntity>();
			Properties = new List<SyntheticProperty>();
		}

        /// <summary>
        /// Initialize using other object
        /// </summary>
        public SyntheticEntity(IRepositoryObject repositoryObject) : this(false) {
			// Chains through this(false), so the lists exist and stay empty before Copy fills
			// members from the source object.
			Copy(repositoryObject, this);
        }

        /// <summary>
        /// Initialize new instance with default objects if true
        /// </summary>
        /// <param name="populateExtensively"></param>
        public SyntheticEntity(bool populateExtensively) : this()
		{
			Init(false);
            if (populateExtensively)
            {
				// Adds one default child entity and one default property, giving the tree a sample
				// node at each nested level. This runs only when populateExtensively is true.
				Children.Add(new SyntheticEntity());
				Properties.Add(new SyntheticProperty());
            }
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
