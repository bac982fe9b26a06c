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
	/// The UserSecurityActions
	/// </summary>
	[DataContract]
	[Resource(Name="UserSecurityActions", FullName="UserSecurityActions", Operations=Operations.All)]
	public class UserSecurityActions : AbstractSchemaPathObject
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
		public virtual Dictionary<SecurityActions, System.Int32> ActionCounts { get; set; }	


        /// <summary>
        /// Initialize new instance
        /// </summary>
        public UserSecurityActions() 
		{
			// Starts empty rather than null. A SecurityActions key with no entry is absent from
			// the map rather than stored with a zero count. User stays null unless
			// populateExtensively is true.
			ActionCounts = new Dictionary<SecurityActions, System.Int32>();
		}

        /// <summary>
        /// Initialize using other object
        /// </summary>
        public UserSecurityActions(IRepositoryObject repositoryObject) : this(false) {
			// Chained through this(false), so no placeholder User exists before Copy runs.
			Copy(repositoryObject, this);
        }

        /// <summary>
        /// Initialize new instance with default objects if true
        /// </summary>
        /// <param name="populateExtensively"></param>
        public UserSecurityActions(bool populateExtensively) : this()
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
