/*
 * Wraps a single appIsEnabled flag in a serializable data contract, built through the same
 * constructor chain as the other model types, with the copying constructor calling the inherited
 * Copy last.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	#region Class AppState
	[System.Runtime.Serialization.DataContract]
	[Resource(Name = "AppState", FullName = "AppState", Operations = Operations.All)]
	public class AppState : AbstractSchemaPathObject
	{
		
		#region Members
		[System.Runtime.Serialization.DataMember(Name = "appIsEnabled")]
		public bool AppIsEnabled { get; set; }

		#endregion

		#region Constructors
		/// <summary>
		/// AppIsEnabled starts false, the bool default, until set or copied.
		/// </summary>
		public AppState() : base()
		{
		}

		public AppState(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		public AppState(bool populateExtensively) : this()
		{
			Init(false);
		}
		#endregion

		#region init
		public void Init(bool initOptional)
		{
		}
		#endregion
	}
	#endregion

}
