/*
 * Wraps one file path string, serialized as "path" and marked InCondensed. The default constructor
 * sets Path to an empty string. The boolean constructor runs it and then Init(false), and the
 * repository-object constructor chains to the boolean one before calling Copy.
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
	/// An absolute path to a file.
	/// </summary>
	[DataContract]
	[Resource(Name = "EnumeratedFile", FullName = "EnumeratedFile", Operations = Operations.All)]
	public partial class EnumeratedFile : AbstractSchemaPathObject
	{    
		/// <summary>
		/// Path
		/// </summary>
		[InCondensed]
		[DataMember(Name ="path")]
		public string Path { get; set; }

        #region Constructors

        public EnumeratedFile()
		{
            // Path starts as an empty string rather than null, so string operations on a new
            // instance do not need a null check.
            Path = "";

		}

		public EnumeratedFile(IRepositoryObject repositoryObject) : this(false)
		{
			// Because this(false) runs first, Copy works on an instance whose Path is already an
			// empty string.
			Copy(repositoryObject, this);
		}

		public EnumeratedFile(bool populateExtensively) : this()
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
