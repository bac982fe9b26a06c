/*
 * Reports the cache size in bytes and its last modified time under the wire names "size" and
 * "modifiedDate". No constructor assigns Size, so it is left at 0, while ModifiedDate is set to
 * DateTimeUtilities.SQLMinValue instead of the DateTime default. The boolean and repository-object
 * constructors both pass through the default constructor first, so that starting date is in place
 * before Copy runs.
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
	/// Contains cache-related information.<br/>
	/// Use the cache/info endpoint to retrieve this object.
	/// </summary>
	[DataContract]
	[Resource(Name = "CacheInfo", FullName = "CacheInfo", Operations = Operations.All)]
	public partial class CacheInfo : AbstractSchemaPathObject
	{    
		/// <summary>
		/// The cache size (in bytes).
		/// </summary>
		[DataMember(Name ="size")]
		public long Size { get; set; }
        
		/// <summary>
		/// The last date and time the cache was modified.
		/// </summary>
		[DataMember(Name ="modifiedDate")]
		public System.DateTime ModifiedDate { get; set; }

        #region Constructors

        public CacheInfo()
		{
            // ModifiedDate takes DateTimeUtilities.SQLMinValue rather than default(DateTime), so a
            // fresh instance holds that value until Copy or a caller replaces it.
            ModifiedDate = DateTimeUtilities.SQLMinValue;

		}

		public CacheInfo(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public CacheInfo(bool populateExtensively) : this()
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
