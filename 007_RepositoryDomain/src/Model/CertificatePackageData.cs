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
	/// Contains certificate byte arrays
	/// </summary>
	[DataContract]
	[Resource(Name = "CertificatePackageData", FullName = "CertificatePackageData", Operations = Operations.All)]
	public partial class CertificatePackageData : AbstractSchemaPathObject
	{    
		/// <summary>
		/// Contains a client/server core cert, if requested.
		/// </summary>
		[DataMember(Name ="_expClnt")]
		public virtual byte[] Client { get; set; }
        
		/// <summary>
		/// Contains a server core cert, if requested.
		/// </summary>
		[DataMember(Name ="_expServ")]
		public virtual byte[] Server { get; set; }
        
		/// <summary>
		/// Contains a service cluster cert if requested and one exists.
		/// </summary>
		[DataMember(Name ="_expServCluster")]
		public virtual byte[] ServiceCluster { get; set; }
        
		/// <summary>
		/// Contains the root CA cert, if requested.
		/// </summary>
		[DataMember(Name ="_expRootPk")]
		public virtual byte[] Root { get; set; }

        #region Constructors

        /// <summary>
        /// Each certificate slot starts as an empty array, not null, so a slot with no certificate
        /// has length 0.
        /// </summary>
        public CertificatePackageData()
		{
            // The serialized names of these members differ from the property names, so the wire
            // format must use the DataMember names.
            Client = new byte[0];
            Server = new byte[0];
            ServiceCluster = new byte[0];
            Root = new byte[0];

		}

		/// <summary>
		/// Slots the copy does not fill stay as empty arrays.
		/// </summary>
		public CertificatePackageData(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		/// <summary>
		/// This type has no navigation objects, so the flag is ignored.
		/// </summary>
		public CertificatePackageData(bool populateExtensively) : this()
		{
			Init(false);
        }

		#endregion Constructors

		#region Init methods

			/// <summary>
			/// Empty body.
			/// </summary>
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
