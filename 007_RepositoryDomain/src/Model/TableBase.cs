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
	/// The TableBase
	/// </summary>
	[DataContract]
	[Resource(Name="TableBase", FullName="TableBase", Operations=Operations.All)]
	public class TableBase : AbstractSchemaPathObject
	{

		/// <summary>
		/// Gets or sets the columnNames
		/// </summary>
		/// <value>The columnNames</value>
		[DataMember(Name="columnNames")]
		public virtual List<System.String> ColumnNames { get; set; }	
		/// <summary>
		/// Gets or sets the rows
		/// </summary>
		/// <value>The rows</value>
		[DataMember(Name="rows")]
		public virtual Matrix<System.Object> Rows { get; set; }	


        /// <summary>
        /// Initialize new instance
        /// </summary>
        public TableBase() 
		{
			// Both start empty rather than null, so columns and rows can be added straight away.
			// Nothing in this class keeps the row width equal to the column count.
			ColumnNames = new List<System.String>();
			Rows = new Matrix<System.Object>();
		}

        /// <summary>
        /// Initialize using other object
        /// </summary>
        public TableBase(IRepositoryObject repositoryObject) : this(false) {
			// Chains through this(false) so both collections exist before Copy replaces member
			// values from the source.
			Copy(repositoryObject, this);
        }

        /// <summary>
        /// Initialize new instance with default objects if true
        /// </summary>
        /// <param name="populateExtensively"></param>
        public TableBase(bool populateExtensively) : this()
		{
			// populateExtensively is ignored. No placeholder columns or rows are ever added.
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
