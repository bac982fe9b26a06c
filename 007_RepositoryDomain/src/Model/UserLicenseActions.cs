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
	/// The UserLicenseActions
	/// </summary>
	[DataContract]
	[Resource(Name="UserLicenseActions", FullName="UserLicenseActions", Operations=Operations.All)]
	public class UserLicenseActions : AbstractSchemaPathObject
	{

		/// <summary>
		/// Gets or sets the user
		/// </summary>
		/// <value>The user</value>
		[DataMember(Name="user")]
		public virtual User User { get; set; }	
		/// <summary>
		/// Gets or sets the actionCounts
		/// </summary>
		/// <value>The actionCounts</value>
		[DataMember(Name="actionCounts")]
		public virtual Dictionary<LicenseActions, System.Int32> ActionCounts { get; set; }	


        /// <summary>
        /// Initialize new instance
        /// </summary>
        public UserLicenseActions() 
		{
			// Starts empty rather than null. A LicenseActions key with no entry is absent from the
			// map rather than stored with a zero count. User stays null unless populateExtensively
			// is true.
			ActionCounts = new Dictionary<LicenseActions, System.Int32>();
		}

        /// <summary>
        /// Initialize using other object
        /// </summary>
        public UserLicenseActions(IRepositoryObject repositoryObject) : this(false) {
			// Chained through this(false) with populateExtensively false, so User is still null
			// when Copy runs.
			Copy(repositoryObject, this);
        }

        /// <summary>
        /// Initialize new instance with default objects if true
        /// </summary>
        /// <param name="populateExtensively"></param>
        public UserLicenseActions(bool populateExtensively) : this()
		{
			Init(false);
            if (populateExtensively)
            {
				// A blank User is created only when populateExtensively is true. Otherwise the
				// user reference stays null.
				this.User = new User();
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
