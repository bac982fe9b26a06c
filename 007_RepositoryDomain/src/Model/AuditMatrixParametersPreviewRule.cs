/*
 * Holds the single rule condition string nested in an audit matrix request's preview rule,
 * serialized under the wire name "condition". The default constructor gives Condition an empty
 * string instead of null. The boolean and repository-object constructors both chain back to the
 * default one, so every instance starts from that default before Init or Copy runs.
 */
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
	/// Preview the new rule's impact on privileges, based on its condition.
	/// </summary>
	[DataContract]
	[Resource(Name = "PreviewRule", FullName = "AuditMatrixParameters.PreviewRule", Operations = Operations.All)]
	public partial class AuditMatrixParametersPreviewRule : AbstractSchemaPathObject
	{    
		/// <summary>
		/// The rule's condition.
		/// </summary>
		[DataMember(Name ="condition")]
		public string Condition { get; set; }

        #region Constructors

        public AuditMatrixParametersPreviewRule()
		{
            // Starts as an empty string, so code reading Condition on a fresh instance gets ""
            // rather than null.
            Condition = "";

		}

		public AuditMatrixParametersPreviewRule(IRepositoryObject repositoryObject) : this(false)
		{
			// Copy runs only after this(false) has run the default constructor and Init, so any
			// property Copy leaves unset keeps its default.
			Copy(repositoryObject, this);
		}

		public AuditMatrixParametersPreviewRule(bool populateExtensively) : this()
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
