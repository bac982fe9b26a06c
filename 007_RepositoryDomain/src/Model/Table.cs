using System;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

#pragma warning disable CS1591
namespace Repository.Domain.Model
{
	/// <summary>
	/// The Table
	/// </summary>
	[DataContract]
	[Resource(Name="Table", FullName="Table", Operations=Operations.All)]
	public class Table : TableBase
	{

		/// <summary>
		/// Gets or sets the id
		/// </summary>
		/// <value>The id</value>
		[DataMember(Name="id")]
		public System.Guid Id { get; set; }	
		/// <summary>
		/// Gets or sets the type
		/// </summary>
		/// <value>The type</value>	
		public System.String Type { get; set; }	


        /// <summary>
        /// Initialize new instance
        /// </summary>
        public Table() : base()
		{
			// base() has already created ColumnNames and an empty Rows matrix. Id starts as
			// Guid.Empty and Type as null.
			Id = default(System.Guid);
			Type = null;
		}

        /// <summary>
        /// Initialize using other object
        /// </summary>
        public Table(IRepositoryObject repositoryObject) : this(false) {
			// this(false) runs TableBase's constructor, then the Id and Type defaults here, then
			// Init(false), and Copy runs last.
			Copy(repositoryObject, this);
        }

        /// <summary>
        /// Initialize new instance with default objects if true
        /// </summary>
        /// <param name="populateExtensively"></param>
        public Table(bool populateExtensively) : this()
		{
			// This calls Table's own Init, which hides TableBase.Init because it is declared with
			// new. populateExtensively is not used.
			Init(false);
		}


		/// <summary>
		/// After call constructor
		/// Initialize list objects, and optionally passed objects
		/// </summary>
		public new void Init(bool initOptional)
		{
			
		}


	}
}
#pragma warning restore CS1591
