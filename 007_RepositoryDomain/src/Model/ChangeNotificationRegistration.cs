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
	/// Return information about a change notification registration.
	/// </summary>
	[DataContract]
	[Resource(Name = "ChangeNotificationRegistration", FullName = "ChangeNotificationRegistration", Operations = Operations.All)]
	public partial class ChangeNotificationRegistration : AbstractSchemaPathObject
	{    
		/// <summary>
		/// The type name to consider for changes.
		/// </summary>
		[InCondensed]
		[DataMember(Name ="typeName")]
		public string TypeName { get; set; }
        
		/// <summary>
		/// The unique identifier to consider changes for. If empty, all ids are considered.
		/// </summary>
		[InCondensed]
		[DataMember(Name ="id")]
		public System.Guid Id { get; set; }
        
		/// <summary>
		/// Only include changes to entities of given type that match the LDAP-like filter. Only attributes supported. filter="property -op value" for a simple match, filter="(property1 -op1 value1) and/or (property2 -op2 value2)" for multiple conditions, filter="(collection.property =* value)" for collections. Also supports complex subproperties like filter="(properties.someProperty eq 'Value')". The RuleContext property is equivalent of subjectContext on Rules which is: resource = Resource containing the rule, object = Resource being checked, user context in all other operational contexts. User attributes can be referenced using for example user.username, user.userdirectory and environment attributes using environment.SomeVariable. Microsoft AD special syntax for extensibleMatch is also supported using =~ operator like property =~:2.16.840.1.113556.1.4.803:. Please consult rule documentation for more information about supported operators and . Values can be indexes which are 1-based or any value. For collections, null means that the set property is empty. Value also be surrounded by single or double quotes. Note that currently filter does not allow equality (==) semantics in property-to-property comparisons.
		/// </summary>
		[InCondensed]
		[DataMember(Name ="filter")]
		public string Filter { get; set; }
        
		/// <summary>
		/// If specified, only notifications of created/updated/deleted will be triggered for a defined document, regardless of the RuleContext defined.
		/// </summary>
		[InCondensed]
		[DataMember(Name ="changeType")]
		public ChangeType ChangeType { get; set; }
        
		/// <summary>
		/// If specified, only notify about changes on a particular property.
		/// </summary>
		[InCondensed]
		[DataMember(Name ="propertyName")]
		public string PropertyName { get; set; }
        
		/// <summary>
		/// The start time of the last change notificaation action.
		/// </summary>
		[InCondensed]
		[DataMember(Name ="startTime")]
		public System.DateTime StartTime { get; set; }
        
		/// <summary>
		/// The handle or key of the change notification request.
		/// </summary>
		[InCondensed]
		[DataMember(Name ="handle")]
		public System.Guid Handle { get; set; }
        
		/// <summary>
		/// If specified, only notify about clientId.
		/// </summary>
		[InCondensed]
		[DataMember(Name ="clientId")]
		public System.Guid ClientId { get; set; }

        #region Constructors

        /// <summary>
        /// The strings default to "" and StartTime to the SQL minimum date. Id, Handle, ClientId
        /// and ChangeType keep their language defaults.
        /// </summary>
        public ChangeNotificationRegistration()
		{
            // An empty type name is the default, and no type is chosen until a caller sets one.
            TypeName = "";
            Filter = "";
            PropertyName = "";
            // The SQL minimum value is used as the unset start time.
            StartTime = DateTimeUtilities.SQLMinValue;

		}

		/// <summary>
		/// Defaults are set first, then the stored item's values are copied over them.
		/// </summary>
		public ChangeNotificationRegistration(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		/// <summary>
		/// This type has no navigation properties, so populateExtensively makes no difference.
		/// </summary>
		public ChangeNotificationRegistration(bool populateExtensively) : this()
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
