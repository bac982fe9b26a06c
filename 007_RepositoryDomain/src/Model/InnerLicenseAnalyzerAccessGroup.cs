/*
 * Holds a named access group with the standard identity and audit fields, all behind the Immutable
 * guard that makes setters throw once the flag is true. ToMutable copies an immutable instance
 * into a writable one; there are no related collections to resolve.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.Serialization;

using Garvovex.RulesEngine;
using Repository.Domain;



namespace Repository.Domain.Model {
	public class InnerLicenseAnalyzerAccessGroup : AbstractRepositoryRootObject {
		public bool Immutable;
		public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
		public Guid _id;
		public DateTime _createdDate;
		public DateTime _modifiedDate;
		public String _modifiedByUserName;
		public String _name;
		/// <summary>
		/// Each setter throws the exception that InMemorySetException returns while Immutable is
		/// true.
		/// </summary>
		public override Guid ID {
			get { return _id; }
			set {
				if (Immutable)
				throw InMemorySetException("LicenseAnalyzerAccessGroup", "id");
				_id = value;
			}
		}
		public override DateTime CreatedDate {
			get { return _createdDate; }
			set {
				if (Immutable)
				throw InMemorySetException("LicenseAnalyzerAccessGroup", "createdDate");
				_createdDate = value;
			}
		}
		public override DateTime ModifiedDate {
			get { return _modifiedDate; }
			set {
				if (Immutable)
				throw InMemorySetException("LicenseAnalyzerAccessGroup", "modifiedDate");
				_modifiedDate = value;
			}
		}
		public override String ModifiedByUserName {
			get { return _modifiedByUserName; }
			set {
				if (Immutable)
				throw InMemorySetException("LicenseAnalyzerAccessGroup", "modifiedByUserName");
				_modifiedByUserName = value;
			}
		}
		public virtual String Name {
			get { return _name; }
			set {
				if (Immutable)
				throw InMemorySetException("LicenseAnalyzerAccessGroup", "name");
				_name = value;
			}
		}

		/// <summary>
		/// Name and ModifiedByUserName start empty rather than null, and both dates start at
		/// SQLMinValue.
		/// </summary>
		public InnerLicenseAnalyzerAccessGroup() {
			_id = default(Guid);
			_createdDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			_modifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_name = "";
		}
		public InnerLicenseAnalyzerAccessGroup ToMutable() {
			// Returns the same instance when it is already writable. Otherwise the initializer
			// assigns Immutable = false last, after the guarded setters have run on the new
			// object.
			if (!Immutable) return this;
			var result = new InnerLicenseAnalyzerAccessGroup{
				_cache = _cache,

				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				Name = Name,
				Privileges = Privileges,
				Immutable = false};
			return result;
		}
		/// <summary>
		/// Always returns Guid.Empty, whatever property name is passed.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName) {
			return Guid.Empty;
		}

		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}
	}
}
