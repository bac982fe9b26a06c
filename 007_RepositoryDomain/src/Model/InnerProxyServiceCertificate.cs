/*
 * Holds a proxy service certificate record in one of two modes chosen by the Immutable flag. In
 * mutable mode every property reads and writes its backing field. In immutable mode each setter
 * throws the exception built by InMemorySetException, and ProxyService is looked up through _cache
 * by ProxyServiceId instead of read from _proxyService. ToMutable turns a frozen instance back
 * into a writable copy and converts its linked proxy service the same way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    public class InnerProxyServiceCertificate : AbstractRepositoryRootObject {
        /// <summary>
        /// Every guarded setter checks this flag, and ToMutable uses it to decide whether a copy is
        /// needed.
        /// </summary>
        public Boolean Immutable = false;
        public ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public String _modifiedByUserName;
        public Guid ProxyServiceId;
        public ProxyService _proxyService;
        public String _x509Certificate;

        public override Guid ID { 
            get { return _id; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceCertificate", "id");
                _id = value;
            }
        }

        public override DateTime CreatedDate { 
            get { return _createdDate; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceCertificate", "createdDate");
                _createdDate = value;
            }
        }

        public override DateTime ModifiedDate { 
            get { return _modifiedDate; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceCertificate", "modifiedDate");
                _modifiedDate = value;
            }
        }

        public override String ModifiedByUserName { 
            get { return _modifiedByUserName; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceCertificate", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }
        /// <summary>
        /// Changes only the foreign key, and Immutable does not guard it, so it also works on
        /// frozen instances. It leaves _proxyService untouched, so in mutable mode the held object
        /// and this id can differ.
        /// </summary>
        public void ProxyServiceIdSetId(Guid id){
            if (ProxyServiceId != id){
                ProxyServiceId = id;
            } 
        }
        public virtual ProxyService ProxyService { 
            // The two modes read different sources. A reference set through the setter is only
            // visible while mutable, and once frozen the result depends solely on ProxyServiceId
            // and what the cache returns for it.
            get { return Immutable ? _cache.Get<ProxyService>(ProxyServiceId) : _proxyService; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceCertificate", "proxyService");
				_proxyService = value;
            }
        }

        public virtual String X509Certificate { 
            get { return _x509Certificate; }
            set {
                if (Immutable)
                    throw InMemorySetException("ProxyServiceCertificate", "x509Certificate");
                _x509Certificate = value;
            }
        }




        /// <summary>
        /// New records start with an empty id, the SQL minimum date for both timestamps and empty
        /// strings rather than nulls; ProxyServiceId and _proxyService keep their defaults.
        /// </summary>
        public InnerProxyServiceCertificate(){
            _id = Guid.Empty;
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _x509Certificate = "";
        }




        public InnerProxyServiceCertificate ToMutable()
        {
            // An instance that is already mutable is returned as is, not copied, so edits to the
            // result change this object.
            if (!Immutable)
                return this;

            // The new object's Immutable is false while the initializer runs, which is why these
            // guarded setters do not throw. Setting Immutable to true earlier in this list would
            // make every later assignment throw.
            var temp = new InnerProxyServiceCertificate
            {
                _cache = this._cache,
                ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
                X509Certificate = X509Certificate,
                Privileges = Privileges,
                Immutable = false
            };
            
            // The reference is carried over only when a foreign key is set; with Guid.Empty the
            // copy keeps a null ProxyService. A null cache lookup also stays null instead of being
            // converted.
            if (ProxyServiceId != Guid.Empty)
            {
                var proxyService = this.ProxyService;
                temp.ProxyService = (proxyService) != null ? proxyService.ToMutable() : null;
            }

            return temp;
        }

		public override IDictionary<string,string> GetPropertyValues() {
			throw new NotImplementedException ();
		}

		public override Guid GetSingleReferenceID(String referenceName) {
			throw new NotImplementedException ();
		}

		public override Guid GetRelatedObjectID(String propertyName) {
			return Guid.Empty;
		}

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
    }
