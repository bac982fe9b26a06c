using System;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

#pragma warning disable CS1591
namespace Repository.Domain.Model
{
	/// <summary>
	/// The VirtualProxyLinkRequest
	/// </summary>
	[DataContract]
	[Resource(Name="VirtualProxyLinkRequest", FullName="VirtualProxyLinkRequest", Operations=Operations.All)]
	public class VirtualProxyLinkRequest : AbstractSchemaPathObject
	{

		/// <summary>
		/// Gets or sets the proxyServices
		/// </summary>
		/// <value>The proxyServices</value>
		[DataMember(Name="proxyServices")]
		public virtual System.Guid[] ProxyServices { get; set; }	
		/// <summary>
		/// Gets or sets the virtualProxyConfigs
		/// </summary>
		/// <value>The virtualProxyConfigs</value>
		[DataMember(Name="virtualProxyConfigs")]
		public virtual System.Guid[] VirtualProxyConfigs { get; set; }	


        /// <summary>
        /// Initialize new instance
        /// </summary>
        public VirtualProxyLinkRequest() 
		{
			// Both arrays start with zero length rather than null, so Length and foreach are valid
			// on a new request. Arrays cannot grow, so adding IDs means assigning a new array.
			ProxyServices = new System.Guid[]{};
			VirtualProxyConfigs = new System.Guid[]{};
		}

        /// <summary>
        /// Initialize using other object
        /// </summary>
        public VirtualProxyLinkRequest(IRepositoryObject repositoryObject) : this(false) {
			// Both arrays are already zero-length through this(false) before Copy overwrites them
			// from the source.
			Copy(repositoryObject, this);
        }

        /// <summary>
        /// Initialize new instance with default objects if true
        /// </summary>
        /// <param name="populateExtensively"></param>
        public VirtualProxyLinkRequest(bool populateExtensively) : this()
		{
			// populateExtensively has no effect. No IDs are ever added here.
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
