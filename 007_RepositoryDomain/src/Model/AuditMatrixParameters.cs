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
	/// Parameters used to compute a matrix of effective privileges.<br/>
	/// For example use ResourceType=Stream, ResourceRef={id} and SubjectRef={id} to compute effective privileges for a user
	/// against the resources of type "Stream".
	/// </summary>
	[DataContract]
	[Resource(Name = "AuditMatrixParameters", FullName = "AuditMatrixParameters", Operations = Operations.All)]
	public partial class AuditMatrixParameters : AbstractSchemaPathObject
	{    
		/// <summary>
		/// A reference to a resource
		/// </summary>
		[DataMember(Name ="resourceRef")]
		public virtual AuditMatrixParametersResourceRef ResourceRef { get; set; }
        
		/// <summary>
		/// A reference to a subject
		/// </summary>
		[DataMember(Name ="subjectRef")]
		public virtual AuditMatrixParametersResourceRef SubjectRef { get; set; }
        
		/// <summary>
		/// The resource type of the resources to be included in the privilege matrix, for example app. The API call /v1/resourcetypes returns a list of the available resource types.
		/// </summary>
		[DataMember(Name ="resourceType")]
		public string ResourceType { get; set; }
        
		/// <summary>
		/// An integer bitmask representing the actions to check. See the Actions enumeration for exact values.<br/>
		/// For example, to check read and update privileges, use 3 as the actions parameter value.
		/// </summary>
		[DataMember(Name ="actions")]
		public long Actions { get; set; }
        
		/// <summary>
		/// JSON-formatted string of name-value pairs representing environment attributes to use for the rule application.
		/// </summary>
		[DataMember(Name ="environmentAttributes")]
		public string EnvironmentAttributes { get; set; }
        
		/// <summary>
		/// The maximum number of entries in the matrix.
		/// </summary>
		[DataMember(Name ="auditLimit")]
		public int AuditLimit { get; set; }
        
		/// <summary>
		/// Used for pagination, if workload is distributed on multiple calls.
		/// </summary>
		[DataMember(Name ="subjectStart")]
		public System.Guid SubjectStart { get; set; }
        
		/// <summary>
		/// The list of properties of the subject to include in the output if relevant.
		/// </summary>
		[DataMember(Name ="subjectProperties")]
		public virtual string[] SubjectProperties { get; set; }
        
		/// <summary>
		/// The list of properties of the resource to include in the output if relevant.
		/// </summary>
		[DataMember(Name ="resourceProperties")]
		public virtual string[] ResourceProperties { get; set; }
        
		/// <summary>
		/// An integer bitmask representing the action that the resources of the matrix are supposed to verify. Use this parameter to verify resource-specific privileges for owner and sharingmember.
		/// </summary>
		[DataMember(Name ="outputObjectsPrivileges")]
		public long OutputObjectsPrivileges { get; set; }
        
		/// <summary>
		/// If provided, preview the new rule's impact on privileges, based on the value of "condition" field which is expected to contain valid rule conditions.
		/// </summary>
		[DataMember(Name ="previewRule")]
		public virtual AuditMatrixParametersPreviewRule PreviewRule { get; set; }

        #region Constructors

        /// <summary>
        /// Defaults give an audit of no actions, capped at 1000 matrix entries, reporting only the
        /// name of each subject and resource.
        /// </summary>
        public AuditMatrixParameters()
		{
            // Empty strings rather than null, so a serialized default carries "" for these fields.
            ResourceType = "";
            // Zero sets no action bit in the mask; a caller sets bits, for example 3 to check read
            // and update.
            Actions = 0;
            EnvironmentAttributes = "";
            AuditLimit = 1000;
            // An all-default Guid is the unset value for the pagination start.
            SubjectStart = default(System.Guid);
            // Each instance gets its own array, so changing one object's list never touches
            // another's.
            SubjectProperties = new string[]{"name"};
            ResourceProperties = new string[]{"name"};
            OutputObjectsPrivileges = 0;

		}

		/// <summary>
		/// Builds a default object first, then copies the stored item's values over it, so any
		/// member the copy does not set keeps the default.
		/// </summary>
		public AuditMatrixParameters(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		/// <summary>
		/// ResourceRef, SubjectRef and PreviewRule stay null unless populateExtensively is true.
		/// </summary>
		public AuditMatrixParameters(bool populateExtensively) : this()
		{
			// Init has an empty body here, so this call has no effect on the values set above.
			Init(false);
			// initializing the navigational properties
		    if (populateExtensively)
		    {
		        // Subject and resource references share one type, so both hold a filter and a
		        // single selected id.
		        ResourceRef = new AuditMatrixParametersResourceRef();
		        SubjectRef = new AuditMatrixParametersResourceRef();
		        // With populateExtensively the preview rule exists but its condition is an empty
		        // string.
		        PreviewRule = new AuditMatrixParametersPreviewRule();
		    }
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
