/*
 * Describes an enum by two string arrays, its values and its usages, serialized as "values" and
 * "usages". The default constructor gives both arrays zero length instead of null. The boolean and
 * repository-object constructors run it before anything else, and the repository-object
 * constructor applies Copy last.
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
	/// Declare Enum's properties
	/// </summary>
	[DataContract]
	[Resource(Name = "EnumDescription", FullName = "EnumDescription", Operations = Operations.All)]
	public partial class EnumDescription : AbstractSchemaPathObject
	{    
		/// <summary>
		/// The enum's values
		/// </summary>
		[DataMember(Name ="values")]
		public virtual string[] Values { get; set; }
        
		/// <summary>
		/// a list of strings corresponding to the names of the entities using this enum (usage)
		/// </summary>
		[DataMember(Name ="usages")]
		public virtual string[] Usages { get; set; }

        #region Constructors

        public EnumDescription()
		{
            // Zero-length arrays let callers read Length or iterate a fresh instance without a
            // null check. As a result, an instance with no values looks the same as one that was
            // never filled.
            Values = new string[0];
            Usages = new string[0];

		}

		public EnumDescription(IRepositoryObject repositoryObject) : this(false)
		{
			// Copy runs after both arrays exist, so any array it does not replace stays empty.
			Copy(repositoryObject, this);
		}

		public EnumDescription(bool populateExtensively) : this()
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
