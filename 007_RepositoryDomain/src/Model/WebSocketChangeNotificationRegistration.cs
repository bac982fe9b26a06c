using System;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

#pragma warning disable CS1591
namespace Repository.Domain.Model
{
	/// <summary>
	/// The WebSocketChangeNotificationRegistration
	/// </summary>
	[DataContract]
	[Resource(Name="WebSocketChangeNotificationRegistration", FullName="WebSocketChangeNotificationRegistration", Operations=Operations.All)]
	public class WebSocketChangeNotificationRegistration : ChangeNotificationRegistration
	{

		/// <summary>
		/// Gets or sets the sessionId
		/// </summary>
		/// <value>The sessionId</value>
		[DataMember(Name="sessionId")]
		[InCondensed]
		public System.Guid SessionId { get; set; }	


        /// <summary>
        /// Initialize new instance
        /// </summary>
        public WebSocketChangeNotificationRegistration() 
		{
		}

        /// <summary>
        /// Initialize using other object
        /// </summary>
        public WebSocketChangeNotificationRegistration(IRepositoryObject repositoryObject) : this(false) {
			// this(false) runs the empty parameterless constructor, which sets nothing itself, so
			// SessionId is Guid.Empty until Copy runs. The base ChangeNotificationRegistration
			// defaults apply first.
			Copy(repositoryObject, this);
        }

        /// <summary>
        /// Initialize new instance with default objects if true
        /// </summary>
        /// <param name="populateExtensively"></param>
        public WebSocketChangeNotificationRegistration(bool populateExtensively) : this()
		{
			// This Init hides any Init on ChangeNotificationRegistration without the new modifier,
			// so the compiler warns, and a call made through a base-typed reference reaches the
			// base method instead.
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
