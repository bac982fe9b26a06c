using System;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

#pragma warning disable CS1591
namespace Repository.Domain.Model
{
	/// <summary>
	/// The SyntheticRootEntity
	/// </summary>
	[DataContract]
	[Resource(Name="SyntheticRootEntity", FullName="SyntheticRootEntity", Operations=Operations.All)]
	public class SyntheticRootEntity : SyntheticEntity
	{

		/// <summary>
		/// Gets or sets the latestModifiedDate
		/// </summary>
		/// <value>The latestModifiedDate</value>
		[DataMember(Name="latestModifiedDate")]
		public System.DateTime LatestModifiedDate { get; set; }	


        /// <summary>
        /// Initialize new instance
        /// </summary>
        public SyntheticRootEntity() : base()
		{
			// base() has already created the empty Access, Children and Properties lists. Only the
			// extra date is set here, to DateTimeUtilities.SQLMinValue instead of
			// default(DateTime).
			LatestModifiedDate = DateTimeUtilities.SQLMinValue;
		}

        /// <summary>
        /// Initialize using other object
        /// </summary>
        public SyntheticRootEntity(IRepositoryObject repositoryObject) : this(false) {
			// this(false) runs base(), then this constructor's date default, then Init(false), and
			// Copy comes last.
			Copy(repositoryObject, this);
        }

        /// <summary>
        /// Initialize new instance with default objects if true
        /// </summary>
        /// <param name="populateExtensively"></param>
        public SyntheticRootEntity(bool populateExtensively) : this()
		{
			// This calls the Init declared with new in this class, not the base Init. Unlike the
			// base bool constructor, no placeholder child or property is added, because this
			// class's own constructor is the one that runs.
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
