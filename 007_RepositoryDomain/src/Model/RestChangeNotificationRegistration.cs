namespace Repository.Domain.Model
{
	using global::Repository.Domain.Attributes;
	using global::Repository.Domain.Model.Interfaces;
	using System.CodeDom.Compiler;
	using System.ComponentModel.DataAnnotations;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Runtime.Serialization;
	using System.Security.Principal;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Converters;
	using Newtonsoft.Json.Linq;
	using Newtonsoft.Json.Schema;
	using Newtonsoft.Json.Serialization;


	/// <summary>
	/// A change notification registration for REST.
	/// </summary>
	[DataContract]
	[Resource(Name="RestChangeNotificationRegistration", FullName="RestChangeNotificationRegistration", Operations=Operations.All)]
	public class RestChangeNotificationRegistration : ChangeNotificationRegistration
	{
		/// <summary>
		/// The callback URI to call when receiving a change notification for this registration.
		/// </summary>
		[DataMember(Name="callbackUri", IsRequired=false)]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		public string CallbackUri { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public RestChangeNotificationRegistration()
		{
			// CallbackUri defaults to an empty string rather than null; base class members are set
			// by the base constructor.
			this.CallbackUri = "";
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public RestChangeNotificationRegistration(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Copy runs after both this class's and the base class's defaults are applied.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public RestChangeNotificationRegistration(bool populateExtensively) : this()
		{
			// No complex members, so populateExtensively has no effect here.
			Init(initOptional:false);
		}


		/// <summary>
		/// Helper method to initialize optional complex type instances.
		/// </summary>
		public void Init(bool initOptional) 
		{
		}
	}
}
