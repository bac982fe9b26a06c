/*
 * Holds one virtual proxy's configuration record: its prefix, cookie and session settings,
 * load-balancing nodes, and the settings for header, SAML, JWT, magic-link and OIDC sign-in. Each
 * value sits in a backing field behind a property whose setter throws once the Immutable flag is
 * set. While immutable, the child-collection getters stop returning their backing lists and
 * instead resolve entities from _cache using parallel lists of Guid ids, locking each id list for
 * the lookup. ToMutable turns an immutable instance into an editable deep copy. Two values are
 * stored in a transformed form: the websocket whitelist as one joined string, and the OIDC client
 * secret encrypted.
 */
#pragma warning disable CS0675

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Newtonsoft.Json;
using Garvovex.Sense.ExtendedFramework;
using System.Xml.Serialization;

// This is a generated file.

namespace Repository.Domain.Model
{
	/// <summary>
	/// Every property follows one pattern: the getter returns the backing field, and the setter
	/// checks Immutable before it writes. The child collections add a second source. An immutable
	/// instance reads them from _cache by id, while a mutable one reads and writes its own lists.
	/// </summary>
	public class InnerVirtualProxyConfig : AbstractRepositoryRootObject
    {        
        
        /// <summary>
        /// When true, every setter in the class throws, and the six child-collection getters read
        /// from _cache instead of the backing lists. Scalar getters ignore it. A fresh instance
        /// starts false, and ToMutable sets it false on the copy it builds.
        /// </summary>
        [NonSerialized]
        public bool Immutable;	
        
        /// <summary>
        /// Used only by the collection getters while Immutable is true, to turn stored Guid ids
        /// into entities. A mutable instance never reads it. ToMutable hands the same reference to
        /// its copy.
        /// </summary>
        [NonSerialized]
        public Interfaces.ICachedEntity _cache;
        
        public Guid _id;        
        public DateTime _createdDate;        
        public DateTime _modifiedDate;        
        public string _modifiedByUserName;        
        /// <summary>
        /// Ids that stand in for CustomProperties once the object is immutable. The constructor
        /// leaves this list unassigned, so it must be set before CustomPropertiesIdsAddId,
        /// CustomPropertiesIdsDeleteId or an immutable read of CustomProperties, because each of
        /// them locks on it.
        /// </summary>
        public IList<Guid> CustomPropertiesIds;        
        public List<CustomPropertyValue> _customProperties;        
        public string _prefix;        
        public string _description;        
        public string _authenticationModuleRedirectUri;        
        public string _sessionModuleBaseUri;        
        public string _loadBalancingModuleBaseUri;        
        public bool _useStickyLoadBalancing;        
        /// <summary>
        /// Ids behind LoadBalancingServerNodes in the immutable state. Like the other id lists, it
        /// is not created by the constructor and must be assigned before anything locks on it.
        /// </summary>
        public IList<Guid> LoadBalancingServerNodesIds;        
        public List<ServerNodeConfiguration> _loadBalancingServerNodes;        
        public AuthenticationMethodEnum _authenticationMethod;        
        public HeaderAuthenticationModeEnum _headerAuthenticationMode;        
        public string _headerAuthenticationHeaderName;        
        public string _headerAuthenticationStaticUserDirectory;        
        public string _headerAuthenticationDynamicUserDirectory;        
        public AnonymousAccessModeEnum _anonymousAccessMode;        
        public string _windowsAuthenticationEnabledDevicePattern;        
        public string _sessionCookieHeaderName;        
        public string _sessionCookieDomain;        
        public bool _hasSecureAttributeHttps;        
        public SameSiteAttributeHttpsEnum _sameSiteAttributeHttps;        
        public bool _hasSecureAttributeHttp;        
        public SameSiteAttributeHttpsEnum _sameSiteAttributeHttp;        
        public string _additionalResponseHeaders;        
        public int _sessionInactivityTimeout;        
        public bool _extendedSecurityEnvironment;        
        /// <summary>
        /// Private, with no property of the same name exposing the raw field. It holds the
        /// whitelist entries joined by ":,:" and is reached only through
        /// WebsocketCrossOriginWhiteListString.
        /// </summary>
        string _websocketCrossOriginWhiteList;        
        public bool _defaultVirtualProxy;        
        /// <summary>
        /// Ids behind Tags in the immutable state. They are locked by TagsIdsAddId, TagsIdsDeleteId
        /// and the immutable Tags getter, so the list must be assigned first.
        /// </summary>
        public IList<Guid> TagsIds;        
        public List<Tag> _tags;        
        public string _samlMetadataIdP;        
        public string _samlHostUri;        
        public string _samlEntityId;        
        public string _samlAttributeUserId;        
        public string _samlAttributeUserDirectory;        
        public SamlAttributeSigningAlgorithmEnum _samlAttributeSigningAlgorithm;        
        /// <summary>
        /// Ids behind SamlAttributeMap in the immutable state, with the same must-be-assigned rule
        /// as the other id lists.
        /// </summary>
        public IList<Guid> SamlAttributeMapIds;        
        public List<VirtualProxyConfigSamlAttributeMapItem> _samlAttributeMap;        
        public string _jwtAttributeUserId;        
        public string _jwtAttributeUserDirectory;        
        public string _jwtAudience;        
        public string _jwtPublicKeyCertificate;        
        /// <summary>
        /// Ids behind JwtAttributeMap in the immutable state, with the same must-be-assigned rule
        /// as the other id lists.
        /// </summary>
        public IList<Guid> JwtAttributeMapIds;        
        public List<VirtualProxyConfigJwtAttributeMapItem> _jwtAttributeMap;        
        public string _magicLinkHostUri;        
        public string _magicLinkFriendlyName;        
        public bool _samlSlo;        
        public bool _disableOidcOptionalAttributesParsing;        
        public string _oidcConfigurationEndpointUri;        
        public string _oidcClientId;        
        /// <summary>
        /// Private. It holds the secret as produced by EncryptionHelper.Encrypt, not the plain
        /// text, and is reached through OidcClientSecretString. The constructor never sets it, so
        /// it stays null until a secret is written.
        /// </summary>
        string _oidcClientSecret;        
        public string _oidcRealm;        
        public string _oidcAttributeSub;        
        public string _oidcAttributeName;        
        public string _oidcAttributeGroups;        
        public string _oidcAttributeEmail;        
        public string _oidcAttributeClientId;        
        public string _oidcAttributePicture;        
        public string _oidcScope;        
        /// <summary>
        /// Ids behind OidcAttributeMap in the immutable state, with the same must-be-assigned rule
        /// as the other id lists.
        /// </summary>
        public IList<Guid> OidcAttributeMapIds;        
        public List<VirtualProxyConfigOidcAttributeMapItem> _oidcAttributeMap;        
        /// <summary>
        /// Unlike the other child lists, the constructor does not create this one. A fresh mutable
        /// instance therefore returns null from ProxyServiceSettingss until a list is assigned.
        /// </summary>
        public List<ProxyServiceSettings> _ProxyServiceSettingss;        
        public IList<Guid> ProxyServiceSettingssIds;
        /// <summary>
        /// Overrides the base identity. The setter follows the class-wide rule: check Immutable
        /// first, then write.
        /// </summary>
        public override Guid ID { get
            {
                return _id;
            }
            set
            {
                // The exception is built from the entity and field names and thrown before the
                // assignment, so a rejected write leaves the field as it was.
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "id");
}
                _id = value;
            } }
        
        public override DateTime CreatedDate { get
            {
                return _createdDate;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "createdDate");
}
                _createdDate = value;
            } }
        
        public override DateTime ModifiedDate { get
            {
                return _modifiedDate;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "modifiedDate");
}
                _modifiedDate = value;
            } }
        
        public override string ModifiedByUserName { get
            {
                return _modifiedByUserName;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "modifiedByUserName");
}
                _modifiedByUserName = value;
            } }
        /// <summary>
        /// Adds the id only when it is not already present, so the list behaves as a set; adding
        /// the same Guid twice leaves one entry. The lock is on the list object itself, the same
        /// monitor the immutable CustomProperties getter takes, so an add cannot interleave with a
        /// cache lookup over this list. Contains is a linear scan over the list.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id)
        {            
            lock (CustomPropertiesIds)
            {                
                if (!CustomPropertiesIds.Contains(id))
                {                    
                    CustomPropertiesIds.Add(id);                    
                }                
            }            
        }        
        /// <summary>
        /// Removing an id that is absent does nothing and raises no error. Because AddId never
        /// stores duplicates, one Remove clears the id completely.
        /// </summary>
        public void CustomPropertiesIdsDeleteId(Guid id)
        {            
            lock (CustomPropertiesIds)
            {                
                if (CustomPropertiesIds.Contains(id))
                {                    
                    CustomPropertiesIds.Remove(id);                    
                }                
            }            
        }        
        /// <summary>
        /// The source depends on state. When immutable, the getter resolves the entities through
        /// _cache.Get from CustomPropertiesIds. When mutable, it returns the backing list itself,
        /// so adding to the returned list changes this object. The lock is held only while Get
        /// runs, not while the caller uses the result.
        /// </summary>
        public virtual List<CustomPropertyValue> CustomProperties { get
            {
                if (Immutable)
                {
                    lock (CustomPropertiesIds)
                    {
                        return _cache.Get<CustomPropertyValue>(CustomPropertiesIds);
                    }
                }

                return _customProperties;
            }
            // Assigning replaces the whole list reference and leaves CustomPropertiesIds
            // untouched. The id list and the backing list are kept in step only by callers, not by
            // this setter.
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "customProperties");
}
                _customProperties = value;
            } }
        
        public virtual String Prefix { get
            {
                return _prefix;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "prefix");
}
                _prefix = value;
            } }
        
        public virtual String Description { get
            {
                return _description;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "description");
}
                _description = value;
            } }
        
        public virtual String AuthenticationModuleRedirectUri { get
            {
                return _authenticationModuleRedirectUri;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "authenticationModuleRedirectUri");
}
                _authenticationModuleRedirectUri = value;
            } }
        
        public virtual String SessionModuleBaseUri { get
            {
                return _sessionModuleBaseUri;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "sessionModuleBaseUri");
}
                _sessionModuleBaseUri = value;
            } }
        
        public virtual String LoadBalancingModuleBaseUri { get
            {
                return _loadBalancingModuleBaseUri;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "loadBalancingModuleBaseUri");
}
                _loadBalancingModuleBaseUri = value;
            } }
        
        public virtual Boolean UseStickyLoadBalancing { get
            {
                return _useStickyLoadBalancing;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "useStickyLoadBalancing");
}
                _useStickyLoadBalancing = value;
            } }
        /// <summary>
        /// Set-like add for server node ids, on the same monitor as the immutable
        /// LoadBalancingServerNodes getter.
        /// </summary>
        public void LoadBalancingServerNodesIdsAddId(Guid id)
        {            
            lock (LoadBalancingServerNodesIds)
            {                
                if (!LoadBalancingServerNodesIds.Contains(id))
                {                    
                    LoadBalancingServerNodesIds.Add(id);                    
                }                
            }            
        }        
        /// <summary>
        /// Absent ids are ignored, so deleting twice is harmless.
        /// </summary>
        public void LoadBalancingServerNodesIdsDeleteId(Guid id)
        {            
            lock (LoadBalancingServerNodesIds)
            {                
                if (LoadBalancingServerNodesIds.Contains(id))
                {                    
                    LoadBalancingServerNodesIds.Remove(id);                    
                }                
            }            
        }        
        /// <summary>
        /// When immutable, the nodes come from _cache keyed by LoadBalancingServerNodesIds. When
        /// mutable, the getter returns the backing list by reference, so edits to it stick.
        /// </summary>
        public virtual List<ServerNodeConfiguration> LoadBalancingServerNodes { get
            {
                if (Immutable)
                {
                    lock (LoadBalancingServerNodesIds)
                    {
                        return _cache.Get<ServerNodeConfiguration>(LoadBalancingServerNodesIds);
                    }
                }

                return _loadBalancingServerNodes;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "loadBalancingServerNodes");
}
                _loadBalancingServerNodes = value;
            } }
        
        public virtual AuthenticationMethodEnum AuthenticationMethod { get
            {
                return _authenticationMethod;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "authenticationMethod");
}
                _authenticationMethod = value;
            } }
        
        public virtual HeaderAuthenticationModeEnum HeaderAuthenticationMode { get
            {
                return _headerAuthenticationMode;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "headerAuthenticationMode");
}
                _headerAuthenticationMode = value;
            } }
        
        public virtual String HeaderAuthenticationHeaderName { get
            {
                return _headerAuthenticationHeaderName;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "headerAuthenticationHeaderName");
}
                _headerAuthenticationHeaderName = value;
            } }
        
        public virtual String HeaderAuthenticationStaticUserDirectory { get
            {
                return _headerAuthenticationStaticUserDirectory;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "headerAuthenticationStaticUserDirectory");
}
                _headerAuthenticationStaticUserDirectory = value;
            } }
        
        public virtual String HeaderAuthenticationDynamicUserDirectory { get
            {
                return _headerAuthenticationDynamicUserDirectory;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "headerAuthenticationDynamicUserDirectory");
}
                _headerAuthenticationDynamicUserDirectory = value;
            } }
        
        public virtual AnonymousAccessModeEnum AnonymousAccessMode { get
            {
                return _anonymousAccessMode;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "anonymousAccessMode");
}
                _anonymousAccessMode = value;
            } }
        
        public virtual String WindowsAuthenticationEnabledDevicePattern { get
            {
                return _windowsAuthenticationEnabledDevicePattern;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "windowsAuthenticationEnabledDevicePattern");
}
                _windowsAuthenticationEnabledDevicePattern = value;
            } }
        
        public virtual String SessionCookieHeaderName { get
            {
                return _sessionCookieHeaderName;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "sessionCookieHeaderName");
}
                _sessionCookieHeaderName = value;
            } }
        
        public virtual String SessionCookieDomain { get
            {
                return _sessionCookieDomain;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "sessionCookieDomain");
}
                _sessionCookieDomain = value;
            } }
        
        public virtual Boolean HasSecureAttributeHttps { get
            {
                return _hasSecureAttributeHttps;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "hasSecureAttributeHttps");
}
                _hasSecureAttributeHttps = value;
            } }
        
        public virtual SameSiteAttributeHttpsEnum SameSiteAttributeHttps { get
            {
                return _sameSiteAttributeHttps;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "sameSiteAttributeHttps");
}
                _sameSiteAttributeHttps = value;
            } }
        
        public virtual Boolean HasSecureAttributeHttp { get
            {
                return _hasSecureAttributeHttp;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "hasSecureAttributeHttp");
}
                _hasSecureAttributeHttp = value;
            } }
        
        public virtual SameSiteAttributeHttpsEnum SameSiteAttributeHttp { get
            {
                return _sameSiteAttributeHttp;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "sameSiteAttributeHttp");
}
                _sameSiteAttributeHttp = value;
            } }
        
        public virtual String AdditionalResponseHeaders { get
            {
                return _additionalResponseHeaders;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "additionalResponseHeaders");
}
                _additionalResponseHeaders = value;
            } }
        
        /// <summary>
        /// Stored as a plain Int32 with no range check in either the getter or the setter, so zero
        /// and negative values are accepted. The constructor starts it at 30.
        /// </summary>
        public virtual Int32 SessionInactivityTimeout { get
            {
                return _sessionInactivityTimeout;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "sessionInactivityTimeout");
}
                _sessionInactivityTimeout = value;
            } }
        
        public virtual Boolean ExtendedSecurityEnvironment { get
            {
                return _extendedSecurityEnvironment;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "extendedSecurityEnvironment");
}
                _extendedSecurityEnvironment = value;
            } }
        /// <summary>
        /// Raw joined form of the whitelist. The array property below reads and writes only through
        /// this property, so this setter's Immutable check also guards array assignments.
        /// </summary>
        public String WebsocketCrossOriginWhiteListString { get
            {
                return _websocketCrossOriginWhiteList;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "websocketCrossOriginWhiteList");
}
                _websocketCrossOriginWhiteList = value;
            } }
        
        /// <summary>
        /// Splits on the ":,:" separator and drops empty pieces. For example, the stored "a:,:b"
        /// yields ["a","b"], and the constructor's empty string yields an empty array. Each read
        /// builds a new array, so changing one element of it does not write back; assign a whole
        /// array instead.
        /// </summary>
        public virtual String[] WebsocketCrossOriginWhiteList { get
            {
                return WebsocketCrossOriginWhiteListString.Split(new string[]{":,:"}, StringSplitOptions.RemoveEmptyEntries).ToArray();
            }
            set
            {
                // Joins the entries with ":,:". Empty entries do not survive the round trip:
                // ["a","","b"] is stored as "a:,::,:b" and read back as ["a","b"]. An entry that
                // itself contains ":,:" reads back as two entries.
                WebsocketCrossOriginWhiteListString = String.Join(":,:", value);
            } }
        
        public virtual Boolean DefaultVirtualProxy { get
            {
                return _defaultVirtualProxy;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "defaultVirtualProxy");
}
                _defaultVirtualProxy = value;
            } }
        /// <summary>
        /// Set-like add for tag ids, guarded by the same lock that the immutable Tags getter uses.
        /// </summary>
        public void TagsIdsAddId(Guid id)
        {            
            lock (TagsIds)
            {                
                if (!TagsIds.Contains(id))
                {                    
                    TagsIds.Add(id);                    
                }                
            }            
        }        
        /// <summary>
        /// Ignores ids that are absent. At most one copy can exist, because TagsIdsAddId
        /// deduplicates.
        /// </summary>
        public void TagsIdsDeleteId(Guid id)
        {            
            lock (TagsIds)
            {                
                if (TagsIds.Contains(id))
                {                    
                    TagsIds.Remove(id);                    
                }                
            }            
        }        
        /// <summary>
        /// When immutable, the tags are resolved from _cache by TagsIds. When mutable, the getter
        /// returns the backing list itself.
        /// </summary>
        public virtual List<Tag> Tags { get
            {
                if (Immutable)
                {
                    lock (TagsIds)
                    {
                        return _cache.Get<Tag>(TagsIds);
                    }
                }

                return _tags;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "tags");
}
                _tags = value;
            } }
        
        public virtual String SamlMetadataIdP { get
            {
                return _samlMetadataIdP;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "samlMetadataIdP");
}
                _samlMetadataIdP = value;
            } }
        
        public virtual String SamlHostUri { get
            {
                return _samlHostUri;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "samlHostUri");
}
                _samlHostUri = value;
            } }
        
        public virtual String SamlEntityId { get
            {
                return _samlEntityId;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "samlEntityId");
}
                _samlEntityId = value;
            } }
        
        public virtual String SamlAttributeUserId { get
            {
                return _samlAttributeUserId;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "samlAttributeUserId");
}
                _samlAttributeUserId = value;
            } }
        
        public virtual String SamlAttributeUserDirectory { get
            {
                return _samlAttributeUserDirectory;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "samlAttributeUserDirectory");
}
                _samlAttributeUserDirectory = value;
            } }
        
        /// <summary>
        /// The constructor starts this at SHA1. Like every setter here, it is locked once Immutable
        /// is set.
        /// </summary>
        public virtual SamlAttributeSigningAlgorithmEnum SamlAttributeSigningAlgorithm { get
            {
                return _samlAttributeSigningAlgorithm;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "samlAttributeSigningAlgorithm");
}
                _samlAttributeSigningAlgorithm = value;
            } }
        /// <summary>
        /// Set-like add for SAML attribute-map item ids, on the monitor shared with the immutable
        /// SamlAttributeMap getter.
        /// </summary>
        public void SamlAttributeMapIdsAddId(Guid id)
        {            
            lock (SamlAttributeMapIds)
            {                
                if (!SamlAttributeMapIds.Contains(id))
                {                    
                    SamlAttributeMapIds.Add(id);                    
                }                
            }            
        }        
        /// <summary>
        /// Removes the id if present and does nothing otherwise.
        /// </summary>
        public void SamlAttributeMapIdsDeleteId(Guid id)
        {            
            lock (SamlAttributeMapIds)
            {                
                if (SamlAttributeMapIds.Contains(id))
                {                    
                    SamlAttributeMapIds.Remove(id);                    
                }                
            }            
        }        
        /// <summary>
        /// When immutable, the items come from _cache by SamlAttributeMapIds. When mutable, the
        /// getter returns the backing list by reference.
        /// </summary>
        public virtual List<VirtualProxyConfigSamlAttributeMapItem> SamlAttributeMap { get
            {
                if (Immutable)
                {
                    lock (SamlAttributeMapIds)
                    {
                        return _cache.Get<VirtualProxyConfigSamlAttributeMapItem>(SamlAttributeMapIds);
                    }
                }

                return _samlAttributeMap;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "samlAttributeMap");
}
                _samlAttributeMap = value;
            } }
        
        public virtual String JwtAttributeUserId { get
            {
                return _jwtAttributeUserId;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "jwtAttributeUserId");
}
                _jwtAttributeUserId = value;
            } }
        
        public virtual String JwtAttributeUserDirectory { get
            {
                return _jwtAttributeUserDirectory;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "jwtAttributeUserDirectory");
}
                _jwtAttributeUserDirectory = value;
            } }
        
        public virtual String JwtAudience { get
            {
                return _jwtAudience;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "jwtAudience");
}
                _jwtAudience = value;
            } }
        
        public virtual String JwtPublicKeyCertificate { get
            {
                return _jwtPublicKeyCertificate;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "jwtPublicKeyCertificate");
}
                _jwtPublicKeyCertificate = value;
            } }
        /// <summary>
        /// Set-like add for JWT attribute-map item ids, on the monitor shared with the immutable
        /// JwtAttributeMap getter.
        /// </summary>
        public void JwtAttributeMapIdsAddId(Guid id)
        {            
            lock (JwtAttributeMapIds)
            {                
                if (!JwtAttributeMapIds.Contains(id))
                {                    
                    JwtAttributeMapIds.Add(id);                    
                }                
            }            
        }        
        /// <summary>
        /// Removes the id if present and does nothing otherwise.
        /// </summary>
        public void JwtAttributeMapIdsDeleteId(Guid id)
        {            
            lock (JwtAttributeMapIds)
            {                
                if (JwtAttributeMapIds.Contains(id))
                {                    
                    JwtAttributeMapIds.Remove(id);                    
                }                
            }            
        }        
        /// <summary>
        /// When immutable, the items come from _cache by JwtAttributeMapIds. When mutable, the
        /// getter returns the backing list by reference.
        /// </summary>
        public virtual List<VirtualProxyConfigJwtAttributeMapItem> JwtAttributeMap { get
            {
                if (Immutable)
                {
                    lock (JwtAttributeMapIds)
                    {
                        return _cache.Get<VirtualProxyConfigJwtAttributeMapItem>(JwtAttributeMapIds);
                    }
                }

                return _jwtAttributeMap;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "jwtAttributeMap");
}
                _jwtAttributeMap = value;
            } }
        
        public virtual String MagicLinkHostUri { get
            {
                return _magicLinkHostUri;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "magicLinkHostUri");
}
                _magicLinkHostUri = value;
            } }
        
        public virtual String MagicLinkFriendlyName { get
            {
                return _magicLinkFriendlyName;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "magicLinkFriendlyName");
}
                _magicLinkFriendlyName = value;
            } }
        
        public virtual Boolean SamlSlo { get
            {
                return _samlSlo;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "samlSlo");
}
                _samlSlo = value;
            } }
        
        public virtual Boolean DisableOidcOptionalAttributesParsing { get
            {
                return _disableOidcOptionalAttributesParsing;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "disableOidcOptionalAttributesParsing");
}
                _disableOidcOptionalAttributesParsing = value;
            } }
        
        public virtual String OidcConfigurationEndpointUri { get
            {
                return _oidcConfigurationEndpointUri;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "oidcConfigurationEndpointUri");
}
                _oidcConfigurationEndpointUri = value;
            } }
        
        public virtual String OidcClientId { get
            {
                return _oidcClientId;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "oidcClientId");
}
                _oidcClientId = value;
            } }
        /// <summary>
        /// Gives the stored, encrypted form without decrypting it. Writing here stores the value
        /// exactly as given, so only text that is already encrypted belongs in this setter; plain
        /// text goes through OidcClientSecret.
        /// </summary>
        public String OidcClientSecretString { get
            {
                return _oidcClientSecret;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "oidcClientSecret");
}
                _oidcClientSecret = value;
            } }
        
        /// <summary>
        /// Plain-text view of the secret. Every read runs EncryptionHelper.Decrypt over the stored
        /// string, and every write runs EncryptionHelper.Encrypt before storing. The write goes
        /// through OidcClientSecretString, so it inherits that setter's Immutable check and throws
        /// on a frozen instance.
        /// </summary>
        public virtual String OidcClientSecret
		{
			get
			{
                return global::Repository.Domain.Util.EncryptionHelper.Decrypt(OidcClientSecretString);
			}
			set
			{
                OidcClientSecretString = global::Repository.Domain.Util.EncryptionHelper.Encrypt(value);
			}
		}

        /// <summary>
        /// Json.NET calls a public ShouldSerialize method named after a property to decide whether
        /// to write that property. The decrypted secret is written only when SerializationContext
        /// carries the IncludeMasked flag. The bitwise AND isolates that one flag, so any other
        /// flags set at the same time make no difference.
        /// </summary>
        public bool ShouldSerializeOidcClientSecret()
        {
            return (this.SerializationContext & Garvovex.Sense.Common.Serialization.SerializationContextFlags.IncludeMasked) != 0;
        }
        
        public virtual String OidcRealm { get
            {
                return _oidcRealm;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "oidcRealm");
}
                _oidcRealm = value;
            } }
        
        public virtual String OidcAttributeSub { get
            {
                return _oidcAttributeSub;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "oidcAttributeSub");
}
                _oidcAttributeSub = value;
            } }
        
        public virtual String OidcAttributeName { get
            {
                return _oidcAttributeName;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "oidcAttributeName");
}
                _oidcAttributeName = value;
            } }
        
        public virtual String OidcAttributeGroups { get
            {
                return _oidcAttributeGroups;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "oidcAttributeGroups");
}
                _oidcAttributeGroups = value;
            } }
        
        public virtual String OidcAttributeEmail { get
            {
                return _oidcAttributeEmail;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "oidcAttributeEmail");
}
                _oidcAttributeEmail = value;
            } }
        
        public virtual String OidcAttributeClientId { get
            {
                return _oidcAttributeClientId;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "oidcAttributeClientId");
}
                _oidcAttributeClientId = value;
            } }
        
        public virtual String OidcAttributePicture { get
            {
                return _oidcAttributePicture;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "oidcAttributePicture");
}
                _oidcAttributePicture = value;
            } }
        
        public virtual String OidcScope { get
            {
                return _oidcScope;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "oidcScope");
}
                _oidcScope = value;
            } }
        /// <summary>
        /// Set-like add for OIDC attribute-map item ids, on the monitor shared with the immutable
        /// OidcAttributeMap getter.
        /// </summary>
        public void OidcAttributeMapIdsAddId(Guid id)
        {            
            lock (OidcAttributeMapIds)
            {                
                if (!OidcAttributeMapIds.Contains(id))
                {                    
                    OidcAttributeMapIds.Add(id);                    
                }                
            }            
        }        
        /// <summary>
        /// Removes the id if present and does nothing otherwise.
        /// </summary>
        public void OidcAttributeMapIdsDeleteId(Guid id)
        {            
            lock (OidcAttributeMapIds)
            {                
                if (OidcAttributeMapIds.Contains(id))
                {                    
                    OidcAttributeMapIds.Remove(id);                    
                }                
            }            
        }        
        /// <summary>
        /// When immutable, the items come from _cache by OidcAttributeMapIds. When mutable, the
        /// getter returns the backing list by reference.
        /// </summary>
        public virtual List<VirtualProxyConfigOidcAttributeMapItem> OidcAttributeMap { get
            {
                if (Immutable)
                {
                    lock (OidcAttributeMapIds)
                    {
                        return _cache.Get<VirtualProxyConfigOidcAttributeMapItem>(OidcAttributeMapIds);
                    }
                }

                return _oidcAttributeMap;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "oidcAttributeMap");
}
                _oidcAttributeMap = value;
            } }
        
        /// <summary>
        /// Same two-source rule as the other collections, keyed by ProxyServiceSettingssIds. On a
        /// fresh mutable instance it returns null, because the constructor does not create this
        /// backing list.
        /// </summary>
        public virtual List<ProxyServiceSettings> ProxyServiceSettingss { get
            {
                if (Immutable)
                {
                    lock (ProxyServiceSettingssIds)
                    {
                        return _cache.Get<ProxyServiceSettings>(ProxyServiceSettingssIds);
                    }
                }

                return _ProxyServiceSettingss;
            }
            set
            {
                if(Immutable) {
    throw InMemorySetException("VirtualProxyConfig", "ProxyServiceSettingss");
}
                _ProxyServiceSettingss = value;
            } }
        /// <summary>
        /// Set-like add for proxy service settings ids, on the monitor shared with the immutable
        /// getter above. ProxyServiceSettingssIds must be assigned first.
        /// </summary>
        public void ProxyServiceSettingssIdsAddId(Guid id)
        {            
            lock (ProxyServiceSettingssIds)
            {                
                if (!ProxyServiceSettingssIds.Contains(id))
                {                    
                    ProxyServiceSettingssIds.Add(id);                    
                }                
            }            
        }        
        /// <summary>
        /// Removes the id if present and does nothing otherwise.
        /// </summary>
        public void ProxyServiceSettingssIdsDeleteId(Guid id)
        {            
            lock (ProxyServiceSettingssIds)
            {                
                if (ProxyServiceSettingssIds.Contains(id))
                {                    
                    ProxyServiceSettingssIds.Remove(id);                    
                }                
            }            
        }        
        
        /// <summary>
        /// Builds a mutable record with defaults. Most strings start empty, and five child lists
        /// start as new empty lists owned by this instance. The Guid id lists, _oidcClientSecret
        /// and _ProxyServiceSettingss are left unassigned, so they are null.
        /// </summary>
        public InnerVirtualProxyConfig()
        { 
            // default(Guid) is Guid.Empty, so a new record has no identity until ID is set.
            _id = default(Guid);
            // Both timestamps start at DateTimeUtilities.SQLMinValue rather than
            // DateTime.MinValue.
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _customProperties = new List<CustomPropertyValue>();
            _prefix = "";
            _description = "";
            _authenticationModuleRedirectUri = "";
            _sessionModuleBaseUri = "";
            _loadBalancingModuleBaseUri = "";
            _useStickyLoadBalancing = false;
            _loadBalancingServerNodes = new List<ServerNodeConfiguration>();
            // Sign-in defaults: ticket authentication, header authentication not allowed, and no
            // anonymous user.
            _authenticationMethod = AuthenticationMethodEnum.Ticket;
            _headerAuthenticationMode = HeaderAuthenticationModeEnum.NotAllowed;
            _headerAuthenticationHeaderName = "";
            _headerAuthenticationStaticUserDirectory = "";
            _headerAuthenticationDynamicUserDirectory = "";
            _anonymousAccessMode = AnonymousAccessModeEnum.NoAnonymousUser;
            // Non-empty string defaults here and on the next line: the device pattern starts as
            // "Windows" and the session cookie name as "X-Garvovex-Session".
            _windowsAuthenticationEnabledDevicePattern = "Windows";
            _sessionCookieHeaderName = "X-Garvovex-Session";
            _sessionCookieDomain = "";
            // Cookie attribute defaults: HTTPS sessions get the Secure flag with SameSite Lax,
            // while HTTP sessions get no Secure flag and no SameSite attribute.
            _hasSecureAttributeHttps = true;
            _sameSiteAttributeHttps = SameSiteAttributeHttpsEnum.Lax;
            _hasSecureAttributeHttp = false;
            _sameSiteAttributeHttp = SameSiteAttributeHttpsEnum.NoAttribute;
            _additionalResponseHeaders = "";
            _sessionInactivityTimeout = 30;
            _extendedSecurityEnvironment = false;
            // Joining an empty array gives the empty string, so WebsocketCrossOriginWhiteList
            // reads back as an empty array rather than failing on null.
            _websocketCrossOriginWhiteList = String.Join(":,:", new string[0]);
            _defaultVirtualProxy = false;
            _tags = new List<Tag>();
            _samlMetadataIdP = "";
            _samlHostUri = "";
            _samlEntityId = "";
            _samlAttributeUserId = "";
            _samlAttributeUserDirectory = "";
            _samlAttributeSigningAlgorithm = SamlAttributeSigningAlgorithmEnum.SHA1;
            _samlAttributeMap = new List<VirtualProxyConfigSamlAttributeMapItem>();
            _jwtAttributeUserId = "";
            _jwtAttributeUserDirectory = "";
            _jwtAudience = "";
            _jwtPublicKeyCertificate = "";
            _jwtAttributeMap = new List<VirtualProxyConfigJwtAttributeMapItem>();
            _magicLinkHostUri = "";
            _magicLinkFriendlyName = "";
            _samlSlo = false;
            _disableOidcOptionalAttributesParsing = false;
            _oidcConfigurationEndpointUri = "";
            _oidcClientId = "";
            _oidcRealm = "";
            // OIDC claim names start as the literal keys "sub", "name", "groups", "email",
            // "client_id" and "picture".
            _oidcAttributeSub = "sub";
            _oidcAttributeName = "name";
            _oidcAttributeGroups = "groups";
            _oidcAttributeEmail = "email";
            _oidcAttributeClientId = "client_id";
            _oidcAttributePicture = "picture";
            // The scope starts as the literal text "Whitespace-separated values".
            _oidcScope = "Whitespace-separated values";
            _oidcAttributeMap = new List<VirtualProxyConfigOidcAttributeMapItem>();
        }
        
        /// <summary>
        /// Returns this when the object is already mutable, so the caller gets the same instance
        /// rather than a copy, and edits land on it. Otherwise it builds a new instance and fills
        /// it through the public properties. Reads from this resolve immutable children through
        /// _cache, and writes into result succeed because a new instance is mutable.
        /// </summary>
        public InnerVirtualProxyConfig ToMutable() {
			if (!Immutable) {
				return this;
			}
			
			// The constructor gives the copy empty backing lists, which the loops below fill.
			InnerVirtualProxyConfig result = new InnerVirtualProxyConfig();
			// The copy shares the same cache reference, not a new cache.
			result._cache = _cache;
            result.ID = ID;
            result.CreatedDate = CreatedDate;
            result.ModifiedDate = ModifiedDate;
            result.ModifiedByUserName = ModifiedByUserName;
            // Each child is converted by its own ToMutable and appended to the copy's backing
            // list, so the copy holds editable children rather than the cached ones. The id lists
            // are not carried over; the copy keeps its children only in its backing lists.
            foreach(var x in CustomProperties) {
            result.CustomProperties.Add(x.ToMutable());
            }
            result.Prefix = Prefix;
            result.Description = Description;
            result.AuthenticationModuleRedirectUri = AuthenticationModuleRedirectUri;
            result.SessionModuleBaseUri = SessionModuleBaseUri;
            result.LoadBalancingModuleBaseUri = LoadBalancingModuleBaseUri;
            result.UseStickyLoadBalancing = UseStickyLoadBalancing;
            foreach(var x in LoadBalancingServerNodes) {
            result.LoadBalancingServerNodes.Add(x.ToMutable());
            }
            result.AuthenticationMethod = AuthenticationMethod;
            result.HeaderAuthenticationMode = HeaderAuthenticationMode;
            result.HeaderAuthenticationHeaderName = HeaderAuthenticationHeaderName;
            result.HeaderAuthenticationStaticUserDirectory = HeaderAuthenticationStaticUserDirectory;
            result.HeaderAuthenticationDynamicUserDirectory = HeaderAuthenticationDynamicUserDirectory;
            result.AnonymousAccessMode = AnonymousAccessMode;
            result.WindowsAuthenticationEnabledDevicePattern = WindowsAuthenticationEnabledDevicePattern;
            result.SessionCookieHeaderName = SessionCookieHeaderName;
            result.SessionCookieDomain = SessionCookieDomain;
            result.HasSecureAttributeHttps = HasSecureAttributeHttps;
            result.SameSiteAttributeHttps = SameSiteAttributeHttps;
            result.HasSecureAttributeHttp = HasSecureAttributeHttp;
            result.SameSiteAttributeHttp = SameSiteAttributeHttp;
            result.AdditionalResponseHeaders = AdditionalResponseHeaders;
            result.SessionInactivityTimeout = SessionInactivityTimeout;
            result.ExtendedSecurityEnvironment = ExtendedSecurityEnvironment;
            // Copying through the array property runs a split and then a join, so any empty
            // entries in the stored string are dropped in the copy.
            result.WebsocketCrossOriginWhiteList = WebsocketCrossOriginWhiteList;
            result.DefaultVirtualProxy = DefaultVirtualProxy;
            foreach(var x in Tags) {
            result.Tags.Add(x.ToMutable());
            }
            result.SamlMetadataIdP = SamlMetadataIdP;
            result.SamlHostUri = SamlHostUri;
            result.SamlEntityId = SamlEntityId;
            result.SamlAttributeUserId = SamlAttributeUserId;
            result.SamlAttributeUserDirectory = SamlAttributeUserDirectory;
            result.SamlAttributeSigningAlgorithm = SamlAttributeSigningAlgorithm;
            foreach(var x in SamlAttributeMap) {
            result.SamlAttributeMap.Add(x.ToMutable());
            }
            result.JwtAttributeUserId = JwtAttributeUserId;
            result.JwtAttributeUserDirectory = JwtAttributeUserDirectory;
            result.JwtAudience = JwtAudience;
            result.JwtPublicKeyCertificate = JwtPublicKeyCertificate;
            foreach(var x in JwtAttributeMap) {
            result.JwtAttributeMap.Add(x.ToMutable());
            }
            result.MagicLinkHostUri = MagicLinkHostUri;
            result.MagicLinkFriendlyName = MagicLinkFriendlyName;
            result.SamlSlo = SamlSlo;
            result.DisableOidcOptionalAttributesParsing = DisableOidcOptionalAttributesParsing;
            result.OidcConfigurationEndpointUri = OidcConfigurationEndpointUri;
            result.OidcClientId = OidcClientId;
            // The secret is decrypted from this object and then encrypted again for the copy,
            // rather than the stored string being copied directly.
            result.OidcClientSecret = OidcClientSecret;
            result.OidcRealm = OidcRealm;
            result.OidcAttributeSub = OidcAttributeSub;
            result.OidcAttributeName = OidcAttributeName;
            result.OidcAttributeGroups = OidcAttributeGroups;
            result.OidcAttributeEmail = OidcAttributeEmail;
            result.OidcAttributeClientId = OidcAttributeClientId;
            result.OidcAttributePicture = OidcAttributePicture;
            result.OidcScope = OidcScope;
            foreach(var x in OidcAttributeMap) {
            result.OidcAttributeMap.Add(x.ToMutable());
            }
            // Unlike the other child collections, this assigns the list itself instead of mutable
            // copies of its items. The copy shares whatever list the getter returned, whose items
            // are not converted by ToMutable.
            result.ProxyServiceSettingss = ProxyServiceSettingss;
            // Privileges belongs to the base class and is copied by reference along with the rest.
            result.Privileges = Privileges;
            // Already false on a new instance; setting it last keeps the copy editable regardless
            // of what the assignments above did.
            result.Immutable = false;
            return result;
        }

        
        /// <summary>
        /// Returns Guid.Empty for every property name, including unknown ones, so no property here
        /// resolves to a related object through this lookup.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Builds a new empty list on each call, so a caller that adds to it affects neither this
        /// object nor later calls.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }

    }
}
