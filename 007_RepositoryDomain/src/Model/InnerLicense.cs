/*
 * Holds a license record: key material and serial strings, owner name and organization, product,
 * core count and a set of status flags. The identity and text fields sit behind the Immutable
 * guard and throw when set on an immutable instance. Product, core count and the status flags have
 * plain setters that accept writes in either mode. The type has no related-object collections, so
 * _cache is only handed on by ToMutable.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.Serialization;

using Garvovex.RulesEngine;
using Repository.Domain;



namespace Repository.Domain.Model {
	public class InnerLicense : AbstractRepositoryRootObject {
		public bool Immutable;
		public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
		public Guid _id;
		public DateTime _createdDate;
		public DateTime _modifiedDate;
		public String _modifiedByUserName;
		public String _lef;
		public String _serial;
		public String _check;
		public string _key;
		public string _keyDetails;
		public String _name;
		public String _organization;
		public ProductEnum _product;
		public int _numberOfCores;
		public bool _isExpired;
		public string _expiredReason;
		public bool _isBlacklisted;
		public bool _isInvalid;
		public bool _isSubscription;
		public bool _isCloudServices;
		public bool _isElastic;
		/// <summary>
		/// The setters from here through Organization throw the exception that InMemorySetException
		/// returns whenever Immutable is true.
		/// </summary>
		public override Guid ID {
			get { return _id; }
			set {
				if (Immutable)
				throw InMemorySetException("License", "id");
				_id = value;
			}
		}
		public override DateTime CreatedDate {
			get { return _createdDate; }
			set {
				if (Immutable)
				throw InMemorySetException("License", "createdDate");
				_createdDate = value;
			}
		}
		public override DateTime ModifiedDate {
			get { return _modifiedDate; }
			set {
				if (Immutable)
				throw InMemorySetException("License", "modifiedDate");
				_modifiedDate = value;
			}
		}
		public override String ModifiedByUserName {
			get { return _modifiedByUserName; }
			set {
				if (Immutable)
				throw InMemorySetException("License", "modifiedByUserName");
				_modifiedByUserName = value;
			}
		}
		public virtual String Lef {
			get { return _lef; }
			set {
				if (Immutable)
				throw InMemorySetException("License", "lef");
				_lef = value;
			}
		}
		public virtual String Serial {
			get { return _serial; }
			set {
				if (Immutable)
				throw InMemorySetException("License", "serial");
				_serial = value;
			}
		}
		public virtual String Check {
			get { return _check; }
			set {
				if (Immutable)
				throw InMemorySetException("License", "check");
				_check = value;
			}
		}
		public virtual string Key {
			get { return _key; }
			set {
				if (Immutable)
				throw InMemorySetException("License", "key");
				_key = value;
			}
		}
		public virtual string KeyDetails {
			get { return _keyDetails; }
			set {
				if (Immutable)
				throw InMemorySetException("License", "keyDetails");
				_keyDetails = value;
			}
		}
		public virtual String Name {
			get { return _name; }
			set {
				if (Immutable)
				throw InMemorySetException("License", "name");
				_name = value;
			}
		}
		public virtual String Organization {
			get { return _organization; }
			set {
				if (Immutable)
				throw InMemorySetException("License", "organization");
				_organization = value;
			}
		}
		/// <summary>
		/// From here on the setters have no Immutable check, so these values can change on an
		/// immutable instance, and ToMutable copies whatever they hold at that moment.
		/// </summary>
		public virtual ProductEnum Product {
			get { return _product; }
			set {
				_product = value;
			}
		}
		public virtual int NumberOfCores {
			get { return _numberOfCores; }
			set {
				_numberOfCores = value;
			}
		}
		public virtual bool IsExpired {
			get { return _isExpired; }
			set {
				_isExpired = value;
			}
		}
		public virtual string ExpiredReason {
			get { return _expiredReason; }
			set {
				_expiredReason = value;
			}
		}
		public virtual bool IsBlacklisted {
			get { return _isBlacklisted; }
			set {
				_isBlacklisted = value;
			}
		}
		public virtual bool IsInvalid {
			get { return _isInvalid; }
			set {
				_isInvalid = value;
			}
		}
		public virtual bool IsSubscription {
			get { return _isSubscription; }
			set {
				_isSubscription = value;
			}
		}
		public virtual bool IsCloudServices {
			get { return _isCloudServices; }
			set {
				_isCloudServices = value;
			}
		}
		public virtual bool IsElastic {
			get { return _isElastic; }
			set {
				_isElastic = value;
			}
		}

		/// <summary>
		/// All strings start as empty, not null. NumberOfCores starts at -1, Product at Standard,
		/// and every flag at false.
		/// </summary>
		public InnerLicense() {
			_id = default(Guid);
			_createdDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			_modifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_lef = "";
			_serial = "";
			_check = "";
			_key = "";
			_keyDetails = "";
			_name = "";
			_organization = "";
			_product = ProductEnum.Standard;
			_numberOfCores = -1;
			_isExpired = false;
			_expiredReason = "";
			_isBlacklisted = false;
			_isInvalid = false;
			_isSubscription = false;
			_isCloudServices = false;
			_isElastic = false;
		}
		public InnerLicense ToMutable() {
			// An instance that is already writable is returned itself, so no separate copy exists.
			if (!Immutable) return this;
			// The setters accept values because the new instance's Immutable is false until the
			// final assignment. Privileges from the base class is carried over along with the
			// fields.
			var result = new InnerLicense{
				_cache = _cache,

				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				Lef = Lef,
				Serial = Serial,
				Check = Check,
				Key = Key,
				KeyDetails = KeyDetails,
				Name = Name,
				Organization = Organization,
				Product = Product,
				NumberOfCores = NumberOfCores,
				IsExpired = IsExpired,
				ExpiredReason = ExpiredReason,
				IsBlacklisted = IsBlacklisted,
				IsInvalid = IsInvalid,
				IsSubscription = IsSubscription,
				IsCloudServices = IsCloudServices,
				IsElastic = IsElastic,
				Privileges = Privileges,
				Immutable = false};
			return result;
		}
		/// <summary>
		/// Returns Guid.Empty for every property name.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName) {
			return Guid.Empty;
		}

		/// <summary>
		/// Each call returns a new empty list, so there are no security-related entities.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}
	}
}
