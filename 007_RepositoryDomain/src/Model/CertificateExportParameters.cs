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
	/// CertificateExportParameters is an object used for the /certificates endpoint, describing which machines to export certificates from and how to deliver the resulting certificates to the user.<br/>
	/// It enables one to create deployment packages from user interface or command line. The content of a deployment package may be enhanced with a valid private key, all certificates in certificate chain (including root CA), certificates delivered in different formats (crt or pfx), or a preset pfx password. <br/>
	/// Package format is an encrypted 7z container secured with the pfx password.<br/>
	/// Package content include:<br/>
	/// +cert.pfx/cert.crt/cert.p7b (default, requires certificatePassword in request), contains the node's client (and server) core certificate (CA signed). This certificate is auto generated in QSEoW and found here c:\ProgramData\Garvovex\Sense\Repository\Exported Certificates\.Local Certificates\client.pfx, it contains valid client-authority (ECA).<br/>
	/// +client.crt/client.pfx (legacy, requires certificatePassword in request), contains the node’s client core certificate.<br/>
	/// +server.crt/server.pfx (legacy), contains the node’s server core certificate if present.<br/>
	/// +service_cluster.crt/service_cluster.pfx (legacy), contains the node’s service cluster certificate if present.<br/>
	/// +root.cer, contains the node’s root CA certificate.<br/>
	/// +root.pem, contains the node’s root CA certificate.
	/// </summary>
	[DataContract]
	[Resource(Name = "CertificateExportParameters", FullName = "CertificateExportParameters", Operations = Operations.All)]
	public partial class CertificateExportParameters : AbstractSchemaPathObject
	{    
		/// <summary>
		/// Configure which nodes to export certificates from. Leave argument empty to export from all.
		/// </summary>
		[DataMember(Name ="machineNames")]
		public virtual string[] MachineNames { get; set; }
        
		/// <summary>
		/// Toggle to include the node’s core (client/server) certificate private key in the package (certificate format is determined by ExportFormat). True = include key. Default parameter value is False.
		/// </summary>
		[DataMember(Name ="includeSecretsKey")]
		public bool IncludeSecretsKey { get; set; }
        
		/// <summary>
		/// Certificate format. Windows uses legacy CAPI/CNG certificate storage types. PEM packages certificates using client.pem for certificates, and client_key.pem for secretsKeys, legacy is certificates in .crt or .cert format with .key secrets stored separately.<br/>
		/// Certificates packaged with secretsKey can be deployed using regular unpacking and import tooling based on certificate format.<br/>
		/// If ExportFormat is not configured, export uses legacy format by default.
		/// </summary>
		[DataMember(Name ="exportFormat")]
		public ExportFormatEnum ExportFormat { get; set; }
        
		/// <summary>
		/// Toggle to optionally include the export certificates for the given Machine names in respective compressed package (machineName.7z).
		/// When false: the file's content is decrypted raw bytes, and CertificatePassword must be undefined.
		/// When true: undefined CertificatePassword will force a default certificate password, while empty string (I f CertificatePassword = "") will result in an unencrypted package.
		/// </summary>
		[DataMember(Name ="includeCa")]
		public bool IncludeCa { get; set; }
        
		/// <summary>
		/// Export package password used to protect resulting exported package. The password must be a minimum of 20 characters long and must not contain '"' or '&'.
		/// If no password is provided, a certificate package will be protected by the default password. This password can be retrieved by any calling user receiving the package.
		/// If a string containing more than 20 characters is provided, it will be used as an exported certificate package password. Providing empty string ("") with IncludeCa=true will result in unencrypted package.
		/// An unencrypted compressed certificate package will contain a .7z containing unencrypted certificate files. Certificates containing secretsKey should not be shared.
		/// </summary>
		[DataMember(Name ="certificatePassword")]
		public string CertificatePassword { get; set; }

        #region Constructors

        /// <summary>
        /// By default the export is in Windows format, carries no private key and no CA, and lists
        /// no machine names.
        /// </summary>
        public CertificateExportParameters()
		{
            // An empty array, not null, is the default machine list.
            MachineNames = new string[0];
            // The default password is "" rather than null. The member's own comment gives "" and
            // an unset password different meanings, so this default chooses one of them.
            CertificatePassword = "";
            IncludeSecretsKey = false;
            // This default is the Windows format, although the member's own comment names legacy
            // as the default.
            ExportFormat = ExportFormatEnum.Windows;
            IncludeCa = false;

		}

		/// <summary>
		/// Defaults are set first, so any value the copy does not set keeps the choices above.
		/// </summary>
		public CertificateExportParameters(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		/// <summary>
		/// This type has no navigation properties, so the flag has no effect.
		/// </summary>
		public CertificateExportParameters(bool populateExtensively) : this()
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
