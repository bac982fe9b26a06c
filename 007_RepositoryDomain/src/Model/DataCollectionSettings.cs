/*
 * Holds a data-collection opt-in flag and a service cluster Guid, serialized as "optIn" and
 * "serviceClusterId". The default constructor assigns nothing, so a new instance has OptIn false
 * and ServiceClusterId Guid.Empty until they are set. The boolean constructor runs that
 * constructor and then Init(false). The repository-object constructor chains to the boolean one
 * with false before calling Copy.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Repository.Domain.Attributes;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework.Extensions;
using System.Data.Entity;
using Repository.Domain.Logging;
using System.Data.Entity.Infrastructure;
using Repository.Domain.Exceptions;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.RulesEngine;

namespace Repository.Domain.Model
{
	/// <summary>
	/// Contains data collection settings.
	/// </summary>
	[DataContract]
	[Resource(Name = "DataCollectionSettings", FullName = "DataCollectionSettings", Operations = Operations.All)]
	public partial class DataCollectionSettings : AbstractSchemaPathObject
	{    
		/// <summary>
		/// Whether data-based decisions is activated (true) or deactivated (false) for the major part of Garvovex Sense.
		/// </summary>
		[DataMember(Name ="optIn")]
		public bool OptIn { get; set; }
        
		/// <summary>
		/// The Server Cluster Id.
		/// </summary>
		[DataMember(Name ="serviceClusterId")]
		public System.Guid ServiceClusterId { get; set; }

        #region Constructors

        /// <summary>
        /// No fields are assigned here, so the starting values are the language defaults: false for
        /// OptIn and Guid.Empty for ServiceClusterId.
        /// </summary>
        public DataCollectionSettings()
		{

		}

		public DataCollectionSettings(IRepositoryObject repositoryObject) : this(false)
		{
			// Copy runs last, so any values it sets replace these language defaults.
			Copy(repositoryObject, this);
		}

		public DataCollectionSettings(bool populateExtensively) : this()
		{
			Init(false);
        }

		#endregion Constructors

		#region Init methods

			public void Init(bool initOptional)
			{
			}


		#endregion Init methods

		#region Navigation properties




		#endregion Navigation properties

		#region Navigation properties representation

		#region GetNavigationUris
				#endregion GetNavigationUris

        #endregion Navigation properties representation

    }
}
