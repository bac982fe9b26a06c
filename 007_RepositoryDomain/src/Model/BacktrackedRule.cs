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
	/// Additional rule information for the preview endpoint which is used to resolve the cause of the backtracked rule.
	/// </summary>
	[DataContract]
	[Resource(Name = "BacktrackedRule", FullName = "BacktrackedRule", Operations = Operations.All)]
	public partial class BacktrackedRule : AbstractSchemaPathObject
	{    
		/// <summary>
		/// The resource type of a rule.
		/// </summary>
		[DataMember(Name ="resourceType")]
		public string ResourceType { get; set; }
        
		/// <summary>
		/// A matrix of resource conditions of a rule.
		/// </summary>
		[DataMember(Name ="resourceConditions")]
		public virtual Matrix<RuleCondition> ResourceConditions { get; set; }
        
		/// <summary>
		/// A matrix of user conditions of a rule.
		/// </summary>
		[DataMember(Name ="userConditions")]
		public virtual Matrix<RuleCondition> UserConditions { get; set; }
        
		/// <summary>
		/// Message about problem around the ambiguous or invalid rule.
		/// </summary>
		[DataMember(Name ="message")]
		public string Message { get; set; }
        
		/// <summary>
		/// A boolean value which indicates whether the rule was backtracked.
		/// </summary>
		[DataMember(Name ="backtracked")]
		public bool Backtracked { get; set; }

        #region Constructors

        /// <summary>
        /// Both condition matrices start empty but never null. Backtracked keeps its language
        /// default of false.
        /// </summary>
        public BacktrackedRule()
		{
            ResourceType = "";
            // Each instance gets its own matrix, so changing one object's conditions never touches
            // another's.
            ResourceConditions = new Matrix<RuleCondition>();
            UserConditions = new Matrix<RuleCondition>();
            Message = "";

		}

		/// <summary>
		/// The copy runs after the empty matrices exist.
		/// </summary>
		public BacktrackedRule(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		/// <summary>
		/// With populateExtensively each matrix gets one row holding one default condition.
		/// </summary>
		public BacktrackedRule(bool populateExtensively) : this()
		{
			Init(false);
			// initializing the navigational properties
		    if (populateExtensively)
		    {

		        // The value added is a single-element array, so the new row holds one condition.
		        ResourceConditions.Add(new RuleCondition[] { new RuleCondition() });
		        UserConditions.Add(new RuleCondition[] { new RuleCondition() });
		    }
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
