/*
 * Models one virtual proxy configuration as a thin wrapper: every property reads and writes one
 * private inner object. Scalar settings sit beside four owned child lists, two referenced lists
 * and one navigational list. The copy methods rebuild those lists under separate depth limits for
 * references and for children. ToImmutable turns a live entity into a cached form that keeps only
 * related IDs and needs a cache; SyncRelatedCache and CacheChildRelation then keep related cached
 * objects in step. A setter reached while the inner object is flagged immutable first replaces its
 * inner reference with the result of that object's ToMutable, then writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;



namespace Repository.Domain.Model
{
	// DataContract limits contract serialization to members tagged DataMember.
	// ProxyServiceSettingss, WebsocketCrossOriginWhiteListString and OidcClientSecretString carry
	// no DataMember, so they stay out of that form. The Resource attribute exposes the type under
	// its own name with Operations.All.
	[DataContract]
	[Resource(Name = "VirtualProxyConfig", FullName = "VirtualProxyConfig", Operations = Operations.All)]
    #region Access Securities Attributes
	
    [AllowedSecurityActions(15)]
	
	
    #endregion Access Securities Attributes
	public class VirtualProxyConfig : AbstractRepositoryRootObject, ICopyable<VirtualProxyConfig>, IValidatable<VirtualProxyConfig>, ICustomPropertiesObject, ICustomPropertyResourceObject, IRebuildableEntity

	{
		#region Private Container

		/// <summary>
		/// Holds every value of the entity, including the immutability flag, the cache handle and
		/// the related-ID lists. ToMutable and GetCopyFromCache assign this field directly on a new
		/// wrapper, so two wrappers can hold the same instance.
		/// </summary>
		private InnerVirtualProxyConfig innerObj;

		#endregion

		
		#region Constructors

		/// <summary>
		/// Builds a mutable entity whose values match the DefaultValue attributes on the
		/// properties. innerObj is created first because the getters have no null check of their
		/// own. The collection properties start as empty lists or an empty array rather than null.
		/// That matters because Identify, ModifyDate, ModifyUserName, CacheChildRelation and
		/// GetFullCopy enumerate or AddRange them without checking for null.
		/// </summary>
		public VirtualProxyConfig()
		{
			this.innerObj = new InnerVirtualProxyConfig();
			// default(Guid) is Guid.Empty, so a new entity has no identity until something assigns
			// one. The base Identify call is the one place in this class that could do so.
			this.ID = default(System.Guid);
			// Both dates start at DateTimeUtilities.SQLMinValue rather than DateTime.MinValue.
			this.CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			this.ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			this.ModifiedByUserName = @"";
			CustomProperties = new List<CustomPropertyValue>();
			this.Prefix = @"";
			this.Description = @"";
			this.AuthenticationModuleRedirectUri = @"";
			this.SessionModuleBaseUri = @"";
			this.LoadBalancingModuleBaseUri = @"";
			this.UseStickyLoadBalancing = false;
			LoadBalancingServerNodes = new List<ServerNodeConfiguration>();
			// Ticket authentication, no header authentication and no anonymous user are the
			// starting modes. These are the same enum values the DefaultValue attributes name.
			this.AuthenticationMethod = AuthenticationMethodEnum.Ticket;
			this.HeaderAuthenticationMode = HeaderAuthenticationModeEnum.NotAllowed;
			this.HeaderAuthenticationHeaderName = @"";
			this.HeaderAuthenticationStaticUserDirectory = @"";
			this.HeaderAuthenticationDynamicUserDirectory = @"";
			this.AnonymousAccessMode = AnonymousAccessModeEnum.NoAnonymousUser;
			this.WindowsAuthenticationEnabledDevicePattern = @"Windows";
			this.SessionCookieHeaderName = @"X-Garvovex-Session";
			this.SessionCookieDomain = @"";
			// Cookie defaults differ by scheme. Over HTTPS the Secure flag is on with SameSite
			// Lax; over HTTP the Secure flag is off and NoAttribute is chosen.
			this.HasSecureAttributeHttps = true;
			this.SameSiteAttributeHttps = SameSiteAttributeHttpsEnum.Lax;
			this.HasSecureAttributeHttp = false;
			this.SameSiteAttributeHttp = SameSiteAttributeHttpsEnum.NoAttribute;
			this.AdditionalResponseHeaders = @"";
			// The timeout starts at 30, the same as its DefaultValue attribute.
			this.SessionInactivityTimeout = 30;
			this.ExtendedSecurityEnvironment = false;
			WebsocketCrossOriginWhiteList = new string[0];
			this.DefaultVirtualProxy = false;
			Tags = new List<Tag>();
			this.SamlMetadataIdP = @"";
			this.SamlHostUri = @"";
			this.SamlEntityId = @"";
			this.SamlAttributeUserId = @"";
			this.SamlAttributeUserDirectory = @"";
			// SAML signing starts at the SHA1 member of SamlAttributeSigningAlgorithmEnum.
			this.SamlAttributeSigningAlgorithm = SamlAttributeSigningAlgorithmEnum.SHA1;
			SamlAttributeMap = new List<VirtualProxyConfigSamlAttributeMapItem>();
			this.JwtAttributeUserId = @"";
			this.JwtAttributeUserDirectory = @"";
			this.JwtAudience = @"";
			this.JwtPublicKeyCertificate = @"";
			JwtAttributeMap = new List<VirtualProxyConfigJwtAttributeMapItem>();
			this.MagicLinkHostUri = @"";
			this.MagicLinkFriendlyName = @"";
			this.SamlSlo = false;
			this.DisableOidcOptionalAttributesParsing = false;
			this.OidcConfigurationEndpointUri = @"";
			this.OidcClientId = @"";
			this.OidcRealm = @"";
			// The six OIDC attribute names start as the literal claim names shown. The
			// configuration endpoint, client ID and realm start empty.
			this.OidcAttributeSub = @"sub";
			this.OidcAttributeName = @"name";
			this.OidcAttributeGroups = @"groups";
			this.OidcAttributeEmail = @"email";
			this.OidcAttributeClientId = @"client_id";
			this.OidcAttributePicture = @"picture";
			this.OidcScope = @"Whitespace-separated values";
			OidcAttributeMap = new List<VirtualProxyConfigOidcAttributeMapItem>();
			// The navigational list also starts empty. The populate path in the bool constructor
			// does not add to it.
			ProxyServiceSettingss = new List<ProxyServiceSettings>();
			
		}

		/// <summary>
		/// Chains through the bool constructor with false, so all defaults are in place before the
		/// Copy call fills this instance from repositoryObject. Because Copy runs last, its values
		/// are not overwritten by the defaults.
		/// </summary>
		public VirtualProxyConfig(IRepositoryObject repositoryObject) : this(false)
		{
			this.Copy(repositoryObject, this);
		}

		/// <summary>
		/// Chains to the parameterless constructor for all defaults, then calls Init(false), which
		/// does nothing in this class.
		/// </summary>
		public VirtualProxyConfig(bool populateExtensively)
			: this()
		{
			Init(false);

			// With populateExtensively true, each of the six child and reference lists gets
			// exactly one newly built item; ProxyServiceSettingss stays empty. The flag is passed
			// on to CustomPropertyValue and the three map item types. ServerNodeConfiguration and
			// Tag use their parameterless constructors.
			if (populateExtensively)
			{
				CustomProperties.Add(new CustomPropertyValue(populateExtensively));
				LoadBalancingServerNodes.Add(new ServerNodeConfiguration());
				Tags.Add(new Tag());
				SamlAttributeMap.Add(new VirtualProxyConfigSamlAttributeMapItem(populateExtensively));
				JwtAttributeMap.Add(new VirtualProxyConfigJwtAttributeMapItem(populateExtensively));
				OidcAttributeMap.Add(new VirtualProxyConfigOidcAttributeMapItem(populateExtensively));
				
			}	
		}
		
		#endregion

		#region Methods
		/// <summary>
		/// Guard for write paths that must not run on a cached entity: it throws
		/// InvalidOperationException when innerObj is flagged immutable. The property setters do
		/// not call it. They switch to a mutable inner object instead of failing.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
		}

		#region ICopyable Implementation

		/// <summary>
		/// Overwrites this instance in place. It calls the internal GetScalarCopy on source with
		/// this as the target and a fresh instance cache. includeRefsAndChildren true maps both
		/// depths to -1; false maps both to 0, which leaves all six lists empty. ID, dates and user
		/// name are only overwritten when includeStandardProperties is true, so by default this
		/// keeps its own identity.
		/// </summary>
		public void CopyFrom(VirtualProxyConfig source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// -1 only moves further from 0 as it is decremented (-1, -2, -3 and so on). That gives
			// no practical limit on nesting, whereas 0 stops at once.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		/// <summary>
		/// Boolean shortcut for the depth overload. True means depth -1 for both references and
		/// children. False means depth 0, which copies only the scalar settings and gives empty
		/// lists.
		/// </summary>
		public VirtualProxyConfig GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		/// <summary>
		/// Starts a new ModelInstanceCache for each call, so separate copy operations never share
		/// one.
		/// </summary>
		public VirtualProxyConfig GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		/// <summary>
		/// Core copy routine behind the other scalar copy entry points. refDepth governs the
		/// Reference lists (LoadBalancingServerNodes, Tags); childDepth governs the Child lists
		/// (CustomProperties and the three attribute maps). At 0 a list comes back empty. A
		/// positive value counts down one per nesting level, and a negative value keeps going. For
		/// example, refDepth 1 with childDepth 0 copies the node and tag objects, but hands them
		/// refDepth 0, so their own references come back empty.
		/// </summary>
		internal VirtualProxyConfig GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, VirtualProxyConfig target = null)
		{
			// With a target, as CopyFrom passes, the copy is written into that existing object.
			// Otherwise a new default instance receives it.
			var result = target ?? new VirtualProxyConfig();
			// The standard properties are copied only on request. Without the request, the result
			// keeps the target's own values, or a new instance's Guid.Empty ID and SQL minimum
			// dates.
			if (includeStandardProperties)
			{
				result.ID = ID;
				result.CreatedDate = CreatedDate;
				result.ModifiedDate = ModifiedDate;
				result.ModifiedByUserName = ModifiedByUserName;
			}
			result.Prefix = Prefix;
			result.Description = Description;
			result.AuthenticationModuleRedirectUri = AuthenticationModuleRedirectUri;
			result.SessionModuleBaseUri = SessionModuleBaseUri;
			result.LoadBalancingModuleBaseUri = LoadBalancingModuleBaseUri;
			result.UseStickyLoadBalancing = UseStickyLoadBalancing;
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
			result.WebsocketCrossOriginWhiteList = WebsocketCrossOriginWhiteList;
			result.DefaultVirtualProxy = DefaultVirtualProxy;
			result.SamlMetadataIdP = SamlMetadataIdP;
			result.SamlHostUri = SamlHostUri;
			result.SamlEntityId = SamlEntityId;
			result.SamlAttributeUserId = SamlAttributeUserId;
			result.SamlAttributeUserDirectory = SamlAttributeUserDirectory;
			result.SamlAttributeSigningAlgorithm = SamlAttributeSigningAlgorithm;
			result.JwtAttributeUserId = JwtAttributeUserId;
			result.JwtAttributeUserDirectory = JwtAttributeUserDirectory;
			result.JwtAudience = JwtAudience;
			result.JwtPublicKeyCertificate = JwtPublicKeyCertificate;
			result.MagicLinkHostUri = MagicLinkHostUri;
			result.MagicLinkFriendlyName = MagicLinkFriendlyName;
			result.SamlSlo = SamlSlo;
			result.DisableOidcOptionalAttributesParsing = DisableOidcOptionalAttributesParsing;
			result.OidcConfigurationEndpointUri = OidcConfigurationEndpointUri;
			result.OidcClientId = OidcClientId;
			// The OIDC secret is carried through OidcClientSecretString, the property marked
			// CipherText, rather than through OidcClientSecret.
			result.OidcClientSecretString = OidcClientSecretString;
			result.OidcRealm = OidcRealm;
			result.OidcAttributeSub = OidcAttributeSub;
			result.OidcAttributeName = OidcAttributeName;
			result.OidcAttributeGroups = OidcAttributeGroups;
			result.OidcAttributeEmail = OidcAttributeEmail;
			result.OidcAttributeClientId = OidcAttributeClientId;
			result.OidcAttributePicture = OidcAttributePicture;
			result.OidcScope = OidcScope;
			// Each list is written through a local alias of result. When the depth is 0 or the
			// source list is null, the target gets a new empty list, never null.
			var nodesTarget = result;		
			if (refDepth != 0 && (LoadBalancingServerNodes != null))
			{
				// Each referenced node goes through instanceCache.GetOrAdd, keyed by the source
				// node. The factory copies the node into the dst instance it is given, with
				// refDepth lowered by one and childDepth unchanged. Passing the same cache down
				// means every copy made in this operation consults one cache.
				nodesTarget.LoadBalancingServerNodes = (LoadBalancingServerNodes.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth-1, childDepth, dst)))).ToList();
			}
			else
			{
				nodesTarget.LoadBalancingServerNodes = (new  List<ServerNodeConfiguration>());
			}
			var tagsTarget = result;		
			if (refDepth != 0 && (Tags != null))
			{
				// Tags take the same path as server nodes: one shared cache, refDepth minus one,
				// childDepth unchanged.
				tagsTarget.Tags = (Tags.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth-1, childDepth, dst)))).ToList();
			}
			else
			{
				tagsTarget.Tags = (new  List<Tag>());
			}
			var customPropertiesTarget = result;		
			// Owned children are copied directly with their own GetScalarCopy rather than through
			// GetOrAdd. They receive childDepth minus one and the unchanged refDepth, and the
			// instance cache is still passed down. For example, childDepth 1 copies each
			// CustomPropertyValue and hands it childDepth 0.
			if (childDepth != 0 && (CustomProperties != null))
			{
				customPropertiesTarget.CustomProperties = (CustomProperties.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth-1))).ToList();
			}
			else
			{
				customPropertiesTarget.CustomProperties = (new  List<CustomPropertyValue>());
			}
			var samlMapTarget = result;		
			// The SAML, JWT and OIDC attribute maps follow the same rule as custom properties. A
			// null source list is treated like depth 0.
			if (childDepth != 0 && (SamlAttributeMap != null))
			{
				samlMapTarget.SamlAttributeMap = (SamlAttributeMap.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth-1))).ToList();
			}
			else
			{
				samlMapTarget.SamlAttributeMap = (new  List<VirtualProxyConfigSamlAttributeMapItem>());
			}
			var jwtMapTarget = result;		
			if (childDepth != 0 && (JwtAttributeMap != null))
			{
				jwtMapTarget.JwtAttributeMap = (JwtAttributeMap.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth-1))).ToList();
			}
			else
			{
				jwtMapTarget.JwtAttributeMap = (new  List<VirtualProxyConfigJwtAttributeMapItem>());
			}
			var oidcMapTarget = result;		
			if (childDepth != 0 && (OidcAttributeMap != null))
			{
				oidcMapTarget.OidcAttributeMap = (OidcAttributeMap.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth-1))).ToList();
			}
			else
			{
				oidcMapTarget.OidcAttributeMap = (new  List<VirtualProxyConfigOidcAttributeMapItem>());
			}
			// A scalar copy never carries the navigational list. The result, including an in-place
			// CopyFrom target, always ends with a new empty ProxyServiceSettingss list.
			result.ProxyServiceSettingss = new List<ProxyServiceSettings>();
			return result;
		}

		/// <summary>
		/// Builds a new entity that reuses the nested objects instead of copying them: there are no
		/// depth counters and no instance cache. The standard properties are set in the object
		/// initializer, which runs after the constructor has filled in the defaults.
		/// </summary>
		public VirtualProxyConfig GetFullCopy()
		{
			var result = new VirtualProxyConfig()
			 {
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName
			 };
			// AddRange fills the empty list the constructor created, so the new list is a separate
			// List object holding the same element objects as the source. A null source list makes
			// AddRange throw ArgumentNullException. The same holds for nodes, tags and the three
			// maps below.
			result.CustomProperties.AddRange(CustomProperties);
			result.Prefix = Prefix;
			result.Description = Description;
			result.AuthenticationModuleRedirectUri = AuthenticationModuleRedirectUri;
			result.SessionModuleBaseUri = SessionModuleBaseUri;
			result.LoadBalancingModuleBaseUri = LoadBalancingModuleBaseUri;
			result.UseStickyLoadBalancing = UseStickyLoadBalancing;
			result.LoadBalancingServerNodes.AddRange(LoadBalancingServerNodes);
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
			result.WebsocketCrossOriginWhiteList = WebsocketCrossOriginWhiteList;
			result.DefaultVirtualProxy = DefaultVirtualProxy;
			result.Tags.AddRange(Tags);
			result.SamlMetadataIdP = SamlMetadataIdP;
			result.SamlHostUri = SamlHostUri;
			result.SamlEntityId = SamlEntityId;
			result.SamlAttributeUserId = SamlAttributeUserId;
			result.SamlAttributeUserDirectory = SamlAttributeUserDirectory;
			result.SamlAttributeSigningAlgorithm = SamlAttributeSigningAlgorithm;
			result.SamlAttributeMap.AddRange(SamlAttributeMap);
			result.JwtAttributeUserId = JwtAttributeUserId;
			result.JwtAttributeUserDirectory = JwtAttributeUserDirectory;
			result.JwtAudience = JwtAudience;
			result.JwtPublicKeyCertificate = JwtPublicKeyCertificate;
			result.JwtAttributeMap.AddRange(JwtAttributeMap);
			result.MagicLinkHostUri = MagicLinkHostUri;
			result.MagicLinkFriendlyName = MagicLinkFriendlyName;
			result.SamlSlo = SamlSlo;
			result.DisableOidcOptionalAttributesParsing = DisableOidcOptionalAttributesParsing;
			result.OidcConfigurationEndpointUri = OidcConfigurationEndpointUri;
			result.OidcClientId = OidcClientId;
			// The secret is taken here through OidcClientSecret, the NotMapped plain form.
			result.OidcClientSecret = OidcClientSecret;
			result.OidcRealm = OidcRealm;
			result.OidcAttributeSub = OidcAttributeSub;
			result.OidcAttributeName = OidcAttributeName;
			result.OidcAttributeGroups = OidcAttributeGroups;
			result.OidcAttributeEmail = OidcAttributeEmail;
			result.OidcAttributeClientId = OidcAttributeClientId;
			result.OidcAttributePicture = OidcAttributePicture;
			result.OidcScope = OidcScope;
			result.OidcAttributeMap.AddRange(OidcAttributeMap);
			// The navigational list and Privileges are assigned as they are. GetScalarCopy sets
			// neither from the source: it gives an empty ProxyServiceSettingss list and leaves
			// Privileges alone.
			result.ProxyServiceSettingss = ProxyServiceSettingss;
			result.Privileges = Privileges;
			return result;
		}

		#endregion
		#region ICacheable Implementation
		
		/// <summary>
		/// Produces the cached, read-only form of this entity. An already immutable entity is
		/// returned unchanged. Otherwise a cache is required, either passed in or already held; the
		/// passed one wins when both exist. The result stores the scalar values directly and
		/// reduces every related list to a list of IDs. The Immutable flag is set as the very last
		/// step.
		/// </summary>
		public VirtualProxyConfig ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (innerObj.Immutable)
				return this;

			// With no cache available, the exception built by InMemoryMissingCacheObjectException
			// is thrown, and nothing has been created yet.
			if (cache == null && this._cache == null)
				throw InMemoryMissingCacheObjectException("VirtualProxyConfig");

			// A fresh inner object replaces the one the constructor made. None of the
			// constructor's default lists carry over into the cached form.
			var result = new VirtualProxyConfig();
			result.innerObj = new InnerVirtualProxyConfig();
			result.innerObj._cache = cache ?? this._cache;
			// The standard properties go through the public setters. Those setters would replace
			// result.innerObj through ToMutable if the flag were already set, so Immutable must
			// stay false until the end.
			result.ID = ID;
			result.CreatedDate = CreatedDate;
			result.ModifiedDate = ModifiedDate;
			result.ModifiedByUserName = ModifiedByUserName;
			// Related objects are reduced to their IDs in list order. For example,
			// CustomProperties holding values with IDs A and B gives CustomPropertiesIds [A, B]; a
			// null list gives an empty ID list. The value objects themselves are not stored in the
			// result.
			result.innerObj.CustomPropertiesIds = new List<Guid>();
			if (!innerObj.Immutable)
			{
				if (CustomProperties != null)
					result.innerObj.CustomPropertiesIds.AddRange(CustomProperties.Select(x => x.ID));
			}
			else
				result.innerObj.CustomPropertiesIds.AddRange(innerObj.CustomPropertiesIds);
			// From here on the scalar values go straight into result.innerObj, bypassing the
			// setters and their copy-on-write step.
			result.innerObj.Prefix = Prefix;
			result.innerObj.Description = Description;
			result.innerObj.AuthenticationModuleRedirectUri = AuthenticationModuleRedirectUri;
			result.innerObj.SessionModuleBaseUri = SessionModuleBaseUri;
			result.innerObj.LoadBalancingModuleBaseUri = LoadBalancingModuleBaseUri;
			result.innerObj.UseStickyLoadBalancing = UseStickyLoadBalancing;
			// References keep only IDs as well. SyncRelatedCache later uses these IDs to find the
			// nodes in the cache and update their own config ID lists.
			result.innerObj.LoadBalancingServerNodesIds = new List<Guid>();
			if (!innerObj.Immutable)
			{
				if (LoadBalancingServerNodes != null)
					result.innerObj.LoadBalancingServerNodesIds.AddRange(LoadBalancingServerNodes.Select(x => x.ID));
			}
			else
				result.innerObj.LoadBalancingServerNodesIds.AddRange(innerObj.LoadBalancingServerNodesIds);
			result.innerObj.AuthenticationMethod = AuthenticationMethod;
			result.innerObj.HeaderAuthenticationMode = HeaderAuthenticationMode;
			result.innerObj.HeaderAuthenticationHeaderName = HeaderAuthenticationHeaderName;
			result.innerObj.HeaderAuthenticationStaticUserDirectory = HeaderAuthenticationStaticUserDirectory;
			result.innerObj.HeaderAuthenticationDynamicUserDirectory = HeaderAuthenticationDynamicUserDirectory;
			result.innerObj.AnonymousAccessMode = AnonymousAccessMode;
			result.innerObj.WindowsAuthenticationEnabledDevicePattern = WindowsAuthenticationEnabledDevicePattern;
			result.innerObj.SessionCookieHeaderName = SessionCookieHeaderName;
			result.innerObj.SessionCookieDomain = SessionCookieDomain;
			result.innerObj.HasSecureAttributeHttps = HasSecureAttributeHttps;
			result.innerObj.SameSiteAttributeHttps = SameSiteAttributeHttps;
			result.innerObj.HasSecureAttributeHttp = HasSecureAttributeHttp;
			result.innerObj.SameSiteAttributeHttp = SameSiteAttributeHttp;
			result.innerObj.AdditionalResponseHeaders = AdditionalResponseHeaders;
			result.innerObj.SessionInactivityTimeout = SessionInactivityTimeout;
			result.innerObj.ExtendedSecurityEnvironment = ExtendedSecurityEnvironment;
			result.innerObj.WebsocketCrossOriginWhiteList = WebsocketCrossOriginWhiteList;
			result.innerObj.DefaultVirtualProxy = DefaultVirtualProxy;
			result.innerObj.TagsIds = new List<Guid>();
			if (!innerObj.Immutable)
			{
				if (Tags != null)
					result.innerObj.TagsIds.AddRange(Tags.Select(x => x.ID));
			}
			else
				result.innerObj.TagsIds.AddRange(innerObj.TagsIds);
			result.innerObj.SamlMetadataIdP = SamlMetadataIdP;
			result.innerObj.SamlHostUri = SamlHostUri;
			result.innerObj.SamlEntityId = SamlEntityId;
			result.innerObj.SamlAttributeUserId = SamlAttributeUserId;
			result.innerObj.SamlAttributeUserDirectory = SamlAttributeUserDirectory;
			result.innerObj.SamlAttributeSigningAlgorithm = SamlAttributeSigningAlgorithm;
			// The three attribute maps are reduced to ID lists in the same way as the custom
			// properties. Those are the IDs SyncRelatedCache later uses to set or clear each
			// item's parent ID.
			result.innerObj.SamlAttributeMapIds = new List<Guid>();
			if (!innerObj.Immutable)
			{
				if (SamlAttributeMap != null)
					result.innerObj.SamlAttributeMapIds.AddRange(SamlAttributeMap.Select(x => x.ID));
			}
			else
				result.innerObj.SamlAttributeMapIds.AddRange(innerObj.SamlAttributeMapIds);
			result.innerObj.JwtAttributeUserId = JwtAttributeUserId;
			result.innerObj.JwtAttributeUserDirectory = JwtAttributeUserDirectory;
			result.innerObj.JwtAudience = JwtAudience;
			result.innerObj.JwtPublicKeyCertificate = JwtPublicKeyCertificate;
			result.innerObj.JwtAttributeMapIds = new List<Guid>();
			if (!innerObj.Immutable)
			{
				if (JwtAttributeMap != null)
					result.innerObj.JwtAttributeMapIds.AddRange(JwtAttributeMap.Select(x => x.ID));
			}
			else
				result.innerObj.JwtAttributeMapIds.AddRange(innerObj.JwtAttributeMapIds);
			result.innerObj.MagicLinkHostUri = MagicLinkHostUri;
			result.innerObj.MagicLinkFriendlyName = MagicLinkFriendlyName;
			result.innerObj.SamlSlo = SamlSlo;
			result.innerObj.DisableOidcOptionalAttributesParsing = DisableOidcOptionalAttributesParsing;
			result.innerObj.OidcConfigurationEndpointUri = OidcConfigurationEndpointUri;
			result.innerObj.OidcClientId = OidcClientId;
			result.innerObj.OidcClientSecret = OidcClientSecret;
			result.innerObj.OidcRealm = OidcRealm;
			result.innerObj.OidcAttributeSub = OidcAttributeSub;
			result.innerObj.OidcAttributeName = OidcAttributeName;
			result.innerObj.OidcAttributeGroups = OidcAttributeGroups;
			result.innerObj.OidcAttributeEmail = OidcAttributeEmail;
			result.innerObj.OidcAttributeClientId = OidcAttributeClientId;
			result.innerObj.OidcAttributePicture = OidcAttributePicture;
			result.innerObj.OidcScope = OidcScope;
			result.innerObj.OidcAttributeMapIds = new List<Guid>();
			if (!innerObj.Immutable)
			{
				if (OidcAttributeMap != null)
					result.innerObj.OidcAttributeMapIds.AddRange(OidcAttributeMap.Select(x => x.ID));
			}
			else
				result.innerObj.OidcAttributeMapIds.AddRange(innerObj.OidcAttributeMapIds);
			// Navigational IDs are collected only when includeNavigational is true. With false the
			// cached form holds an empty ProxyServiceSettingssIds list.
			result.innerObj.ProxyServiceSettingssIds = new List<Guid>();
			if (includeNavigational)
			{
				if (!innerObj.Immutable)
				{
					if (ProxyServiceSettingss != null)
						result.innerObj.ProxyServiceSettingssIds.AddRange(ProxyServiceSettingss.Select(x => x.ID));
				}
				else
					result.innerObj.ProxyServiceSettingssIds.AddRange(innerObj.ProxyServiceSettingssIds);
			}

			// Set last so that every setter call above ran against a mutable inner object.
			result.innerObj.Immutable = true;

			return result;
		}

		/// <summary>
		/// Inverse of ToImmutable. A mutable entity is returned unchanged. Otherwise a new wrapper
		/// is built around whatever innerObj.ToMutable returns. This wrapper's own innerObj
		/// reference is not changed.
		/// </summary>
		public VirtualProxyConfig ToMutable()
		{
			if (!innerObj.Immutable)
				return this;

			var newInnerObj = innerObj.ToMutable();

			// The constructor's default inner object is discarded by the assignment that follows.
			var newEntity = new VirtualProxyConfig();
			newEntity.innerObj = newInnerObj;
			return newEntity;
		}

		/// <summary>
		/// Returns a second wrapper around the very same inner object, so both read the same
		/// values, flag and cache. If that inner object is immutable, a setter on either wrapper
		/// moves only that wrapper to a new inner reference. If it is mutable, a write through one
		/// wrapper is seen through the other.
		/// </summary>
		public VirtualProxyConfig GetCopyFromCache()
		{
			var newEntity = new VirtualProxyConfig();
			newEntity.innerObj = this.innerObj;
			return newEntity;
		}

		/// <summary>
		/// Assigns source's ProxyServiceSettingss list to this entity and nothing else. A null
		/// source is ignored; a source of any other type fails the cast with InvalidCastException.
		/// </summary>
		public void CopyNavigationalProperties(object source)
		{
			if (source != null)
			{
				var sourceTyped = (VirtualProxyConfig)source;
				this.ProxyServiceSettingss = sourceTyped.ProxyServiceSettingss;
			}
		}

		/// <summary>
		/// Updates the back-links on related cached objects for one sync action. It runs only on an
		/// immutable entity that has a cache, and throws otherwise. IDs with no cached object are
		/// skipped. Owned children keep one parent ID, set to this ID on Add and to Guid.Empty on
		/// Delete. Nodes and tags keep a list of config IDs that gains or loses this ID. Other
		/// action types change nothing, and ProxyServiceSettingssIds are never visited.
		/// </summary>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			if (!innerObj.Immutable)
				throw new Exception($@"Invalid operation. SyncRelatedCache for VirtualProxyConfig is only for cached objects.");

			if (this._cache == null)
				throw new Exception($@"Object not in cache.");

			// For example, on Add with CustomPropertiesIds [A, B] where only A is cached, A's
			// parent ID becomes this ID and B is passed over.
			foreach (var childId in innerObj.CustomPropertiesIds)
			{
				var child = this._cache.Get<CustomPropertyValue>(childId);
				if (child != null)
				{
					if (syncActionType == SyncActionType.Add)
						child.VirtualProxyConfigIdSetId(this.ID);
					else if (syncActionType == SyncActionType.Delete)
						child.VirtualProxyConfigIdSetId(Guid.Empty);
				}
			}
			// Server nodes hold a list of config IDs rather than one parent ID. Add and Delete
			// therefore insert or remove this config's ID instead of overwriting a single value.
			foreach (var childId in innerObj.LoadBalancingServerNodesIds)
			{
				var child = this._cache.Get<ServerNodeConfiguration>(childId);
				if (child != null)
				{
					if (syncActionType == SyncActionType.Add)
						child.VirtualProxyConfigsIdsAddId(this.ID);
					else if (syncActionType == SyncActionType.Delete)
						child.VirtualProxyConfigsIdsDeleteId(this.ID);
				}
			}
			// Tags are handled like server nodes: their list of config IDs gains or loses this ID.
			foreach (var childId in innerObj.TagsIds)
			{
				var child = this._cache.Get<Tag>(childId);
				if (child != null)
				{
					if (syncActionType == SyncActionType.Add)
						child.VirtualProxyConfigsIdsAddId(this.ID);
					else if (syncActionType == SyncActionType.Delete)
						child.VirtualProxyConfigsIdsDeleteId(this.ID);
				}
			}
			// The three attribute maps behave like custom properties: one parent ID per item, set
			// on Add and cleared to Guid.Empty on Delete.
			foreach (var childId in innerObj.SamlAttributeMapIds)
			{
				var child = this._cache.Get<VirtualProxyConfigSamlAttributeMapItem>(childId);
				if (child != null)
				{
					if (syncActionType == SyncActionType.Add)
						child.VirtualProxyConfigIdSetId(this.ID);
					else if (syncActionType == SyncActionType.Delete)
						child.VirtualProxyConfigIdSetId(Guid.Empty);
				}
			}
			foreach (var childId in innerObj.JwtAttributeMapIds)
			{
				var child = this._cache.Get<VirtualProxyConfigJwtAttributeMapItem>(childId);
				if (child != null)
				{
					if (syncActionType == SyncActionType.Add)
						child.VirtualProxyConfigIdSetId(this.ID);
					else if (syncActionType == SyncActionType.Delete)
						child.VirtualProxyConfigIdSetId(Guid.Empty);
				}
			}
			foreach (var childId in innerObj.OidcAttributeMapIds)
			{
				var child = this._cache.Get<VirtualProxyConfigOidcAttributeMapItem>(childId);
				if (child != null)
				{
					if (syncActionType == SyncActionType.Add)
						child.VirtualProxyConfigIdSetId(this.ID);
					else if (syncActionType == SyncActionType.Delete)
						child.VirtualProxyConfigIdSetId(Guid.Empty);
				}
			}
			
		}
		/// <summary>
		/// Keeps a cache in step with the owned child lists of entityObject, which need not be this
		/// instance, for one sync action. It handles only CustomProperties and the SAML, JWT and
		/// OIDC maps, each through the same switch in turn. References and the navigational list
		/// are left alone. Each list must be non-null, because foreach over a null list throws.
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
			// The cast throws InvalidCastException for any other type. A null entityObject passes
			// the cast and then fails with NullReferenceException at the first list access.
			var entityTyped = (VirtualProxyConfig)entityObject;

			switch (syncActionType)
			{
				// Add inserts only children the cache does not yet hold under their ID, so a child
				// already cached is left as it is rather than added twice.
				case SyncActionType.Add:
				{
					foreach (var child in entityTyped.CustomProperties)
					{
						if (cache.Get<CustomPropertyValue>(child.ID) == null)
							cache.Add(child);
					}
					break;
				}
				// Update starts from the incoming entity: each current child goes through
				// cache.Update and its ID is recorded. If the stored version dbObject is given,
				// every child it lists but the entity no longer does is then deleted from the
				// cache. Example: dbObject lists A, B, C and the entity lists A, C, D; A, C and D
				// go through Update and B is deleted. With dbObject null, no deletions happen.
				case SyncActionType.Update:
				{
					var existingIds = new List<Guid>();
					foreach (var child in entityTyped.CustomProperties)
					{
						cache.Update(child);
						existingIds.Add(child.ID);
					}
					if (dbObject != null)
					{
						// ToList takes the IDs to delete before the first Delete runs.
						// existingIds.Contains is a linear scan, so the work grows with the
						// product of the two list sizes.
						foreach (var childId in ((VirtualProxyConfig)dbObject).CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
						{
							cache.Delete<CustomPropertyValue>(childId);
						}
					}
					break;
				}
				// Delete removes only children the cache currently holds, so an already missing
				// child is not an error.
				case SyncActionType.Delete:
				{
					foreach (var child in entityTyped.CustomProperties)
					{
						if (cache.Get<CustomPropertyValue>(child.ID) != null)
							cache.Delete<CustomPropertyValue>(child.ID);
					}
					break;
				}
			}
			{
				// The same Add, Update and Delete handling repeats for the SAML map. Each block
				// runs whatever the block before it did.
				switch (syncActionType)
				{
					case SyncActionType.Add:
					{
						foreach (var child in entityTyped.SamlAttributeMap)
						{
							if (cache.Get<VirtualProxyConfigSamlAttributeMapItem>(child.ID) == null)
								cache.Add(child);
						}
						break;
					}
					case SyncActionType.Update:
					{
						var existingIds = new List<Guid>();
						foreach (var child in entityTyped.SamlAttributeMap)
						{
							cache.Update(child);
							existingIds.Add(child.ID);
						}
						if (dbObject != null)
						{
							foreach (var childId in ((VirtualProxyConfig)dbObject).SamlAttributeMap.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
							{
								cache.Delete<VirtualProxyConfigSamlAttributeMapItem>(childId);
							}
						}
						break;
					}
					case SyncActionType.Delete:
					{
						foreach (var child in entityTyped.SamlAttributeMap)
						{
							if (cache.Get<VirtualProxyConfigSamlAttributeMapItem>(child.ID) != null)
								cache.Delete<VirtualProxyConfigSamlAttributeMapItem>(child.ID);
						}
						break;
					}
				}
			}
			{
				// JWT map items follow the same three cases, with their own existingIds list.
				switch (syncActionType)
				{
					case SyncActionType.Add:
					{
						foreach (var child in entityTyped.JwtAttributeMap)
						{
							if (cache.Get<VirtualProxyConfigJwtAttributeMapItem>(child.ID) == null)
								cache.Add(child);
						}
						break;
					}
					case SyncActionType.Update:
					{
						var existingIds = new List<Guid>();
						foreach (var child in entityTyped.JwtAttributeMap)
						{
							cache.Update(child);
							existingIds.Add(child.ID);
						}
						if (dbObject != null)
						{
							foreach (var childId in ((VirtualProxyConfig)dbObject).JwtAttributeMap.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
							{
								cache.Delete<VirtualProxyConfigJwtAttributeMapItem>(childId);
							}
						}
						break;
					}
					case SyncActionType.Delete:
					{
						foreach (var child in entityTyped.JwtAttributeMap)
						{
							if (cache.Get<VirtualProxyConfigJwtAttributeMapItem>(child.ID) != null)
								cache.Delete<VirtualProxyConfigJwtAttributeMapItem>(child.ID);
						}
						break;
					}
				}
			}
			{
				// OIDC map items are the last list handled; after this block the method returns
				// with nothing further to sync.
				switch (syncActionType)
				{
					case SyncActionType.Add:
					{
						foreach (var child in entityTyped.OidcAttributeMap)
						{
							if (cache.Get<VirtualProxyConfigOidcAttributeMapItem>(child.ID) == null)
								cache.Add(child);
						}
						break;
					}
					case SyncActionType.Update:
					{
						var existingIds = new List<Guid>();
						foreach (var child in entityTyped.OidcAttributeMap)
						{
							cache.Update(child);
							existingIds.Add(child.ID);
						}
						if (dbObject != null)
						{
							foreach (var childId in ((VirtualProxyConfig)dbObject).OidcAttributeMap.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
							{
								cache.Delete<VirtualProxyConfigOidcAttributeMapItem>(childId);
							}
						}
						break;
					}
					case SyncActionType.Delete:
					{
						foreach (var child in entityTyped.OidcAttributeMap)
						{
							if (cache.Get<VirtualProxyConfigOidcAttributeMapItem>(child.ID) != null)
								cache.Delete<VirtualProxyConfigOidcAttributeMapItem>(child.ID);
						}
						break;
					}
				}
			}
			
		}

		
		#endregion

		/// <summary>
		/// The switch has only a default branch, so every property name, null included, gives
		/// Guid.Empty.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			switch (propertyName)
			{
				
				
				
				
				
				default:
					return Guid.Empty;
			}
		}

		/// <summary>
		/// Returns one (CustomPropertyValue type, ID) pair per custom property value and nothing
		/// else. A null CustomProperties gives an empty list. References, maps and the navigational
		/// list add no entries.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			var result = new List<Tuple<Type, Guid>>();
			if (CustomProperties != null)
			{
				result.AddRange(CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
			}
			return result;
		}

		/// <summary>
		/// Flattens the settings into a name-to-string dictionary. Null strings become empty
		/// strings. Booleans come out as True or False, and the timeout as its digits, so the
		/// default 30 gives "30". Enum-valued settings and the collections such as
		/// CustomProperties, Tags and the maps are not included. Every key is distinct, so
		/// Dictionary.Add never meets a duplicate here.
		/// </summary>
		public override IDictionary<string,string> GetPropertyValues()
		{
			var values = new Dictionary<string,string>();
			values.Add("ID", ID.ToString());
			// Both dates use a fixed pattern: four-digit year, month, day, a literal T, 24-hour
			// time to the second, a dot and six fractional-second digits. Every part is
			// zero-padded, so for four-digit years the strings sort in date order.
			values.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			values.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			values.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
			values.Add("Prefix", Prefix ?? string.Empty);
			values.Add("Description", Description ?? string.Empty);
			values.Add("AuthenticationModuleRedirectUri", AuthenticationModuleRedirectUri ?? string.Empty);
			values.Add("SessionModuleBaseUri", SessionModuleBaseUri ?? string.Empty);
			values.Add("LoadBalancingModuleBaseUri", LoadBalancingModuleBaseUri ?? string.Empty);
			values.Add("UseStickyLoadBalancing", UseStickyLoadBalancing.ToString());
			values.Add("HeaderAuthenticationHeaderName", HeaderAuthenticationHeaderName ?? string.Empty);
			values.Add("HeaderAuthenticationStaticUserDirectory", HeaderAuthenticationStaticUserDirectory ?? string.Empty);
			values.Add("HeaderAuthenticationDynamicUserDirectory", HeaderAuthenticationDynamicUserDirectory ?? string.Empty);
			values.Add("WindowsAuthenticationEnabledDevicePattern", WindowsAuthenticationEnabledDevicePattern ?? string.Empty);
			values.Add("SessionCookieHeaderName", SessionCookieHeaderName ?? string.Empty);
			values.Add("SessionCookieDomain", SessionCookieDomain ?? string.Empty);
			values.Add("HasSecureAttributeHttps", HasSecureAttributeHttps.ToString());
			values.Add("HasSecureAttributeHttp", HasSecureAttributeHttp.ToString());
			values.Add("AdditionalResponseHeaders", AdditionalResponseHeaders ?? string.Empty);
			values.Add("SessionInactivityTimeout", SessionInactivityTimeout.ToString());
			values.Add("ExtendedSecurityEnvironment", ExtendedSecurityEnvironment.ToString());
			// The array key and the string key both take WebsocketCrossOriginWhiteListString, so
			// the two entries always carry the same text.
			values.Add("WebsocketCrossOriginWhiteList", WebsocketCrossOriginWhiteListString ?? string.Empty);
			values.Add("WebsocketCrossOriginWhiteListString", WebsocketCrossOriginWhiteListString ?? string.Empty);
			values.Add("DefaultVirtualProxy", DefaultVirtualProxy.ToString());
			values.Add("SamlMetadataIdP", SamlMetadataIdP ?? string.Empty);
			values.Add("SamlHostUri", SamlHostUri ?? string.Empty);
			values.Add("SamlEntityId", SamlEntityId ?? string.Empty);
			values.Add("SamlAttributeUserId", SamlAttributeUserId ?? string.Empty);
			values.Add("SamlAttributeUserDirectory", SamlAttributeUserDirectory ?? string.Empty);
			values.Add("JwtAttributeUserId", JwtAttributeUserId ?? string.Empty);
			values.Add("JwtAttributeUserDirectory", JwtAttributeUserDirectory ?? string.Empty);
			values.Add("JwtAudience", JwtAudience ?? string.Empty);
			values.Add("JwtPublicKeyCertificate", JwtPublicKeyCertificate ?? string.Empty);
			values.Add("MagicLinkHostUri", MagicLinkHostUri ?? string.Empty);
			values.Add("MagicLinkFriendlyName", MagicLinkFriendlyName ?? string.Empty);
			values.Add("SamlSlo", SamlSlo.ToString());
			values.Add("DisableOidcOptionalAttributesParsing", DisableOidcOptionalAttributesParsing.ToString());
			values.Add("OidcConfigurationEndpointUri", OidcConfigurationEndpointUri ?? string.Empty);
			values.Add("OidcClientId", OidcClientId ?? string.Empty);
			values.Add("OidcClientSecret", OidcClientSecret ?? string.Empty);
			values.Add("OidcRealm", OidcRealm ?? string.Empty);
			values.Add("OidcAttributeSub", OidcAttributeSub ?? string.Empty);
			values.Add("OidcAttributeName", OidcAttributeName ?? string.Empty);
			values.Add("OidcAttributeGroups", OidcAttributeGroups ?? string.Empty);
			values.Add("OidcAttributeEmail", OidcAttributeEmail ?? string.Empty);
			values.Add("OidcAttributeClientId", OidcAttributeClientId ?? string.Empty);
			values.Add("OidcAttributePicture", OidcAttributePicture ?? string.Empty);
			values.Add("OidcScope", OidcScope ?? string.Empty);
			return values;
		}

		/// <summary>
		/// As in GetRelatedObjectID, the switch has only a default branch, so every reference name
		/// gives Guid.Empty.
		/// </summary>
		public override Guid GetSingleReferenceID(string referenceName)
		{
			switch (referenceName)
			{
				
				
				
				
				
				default:
					return Guid.Empty;
			}
		}

		/// <summary>
		/// Does nothing here, so the Init(false) call in the populate constructor has no effect for
		/// this type.
		/// </summary>
		public override void Init(bool initOptional)
		{
			
		}

		/// <summary>
		/// An explicit interface member, reachable only through IRebuildableEntity; it ignores both
		/// arguments.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}

		/// <summary>
		/// obj must be a VirtualProxyConfig or a derived type; null or any other type gives false.
		/// base.Equals must agree, and then each scalar setting is compared in turn, stopping at
		/// the first difference. Strings use string.Equals, which is ordinal and case-sensitive.
		/// Two nulls count as equal, but null and an empty string do not; for example, Prefix Hub
		/// against hub gives false. Collections, the whitelist array, OidcClientSecretString and
		/// ProxyServiceSettingss play no part.
		/// </summary>
		public override bool Equals(object obj)
		{
			var otherEntity = obj as VirtualProxyConfig;
			if (otherEntity != null)
			{
				if (base.Equals(otherEntity))
				{
					if ((Prefix == null && otherEntity.Prefix == null) || (Prefix != null && Prefix.Equals(otherEntity.Prefix)))
					{
						if ((Description == null && otherEntity.Description == null) || (Description != null && Description.Equals(otherEntity.Description)))
						{
							if ((AuthenticationModuleRedirectUri == null && otherEntity.AuthenticationModuleRedirectUri == null) || (AuthenticationModuleRedirectUri != null && AuthenticationModuleRedirectUri.Equals(otherEntity.AuthenticationModuleRedirectUri)))
							{
								if ((SessionModuleBaseUri == null && otherEntity.SessionModuleBaseUri == null) || (SessionModuleBaseUri != null && SessionModuleBaseUri.Equals(otherEntity.SessionModuleBaseUri)))
								{
									if ((LoadBalancingModuleBaseUri == null && otherEntity.LoadBalancingModuleBaseUri == null) || (LoadBalancingModuleBaseUri != null && LoadBalancingModuleBaseUri.Equals(otherEntity.LoadBalancingModuleBaseUri)))
									{
										if (UseStickyLoadBalancing.Equals(otherEntity.UseStickyLoadBalancing))
										{
											if (AuthenticationMethod.Equals(otherEntity.AuthenticationMethod))
											{
												if (HeaderAuthenticationMode.Equals(otherEntity.HeaderAuthenticationMode))
												{
													if ((HeaderAuthenticationHeaderName == null && otherEntity.HeaderAuthenticationHeaderName == null) || (HeaderAuthenticationHeaderName != null && HeaderAuthenticationHeaderName.Equals(otherEntity.HeaderAuthenticationHeaderName)))
													{
														if ((HeaderAuthenticationStaticUserDirectory == null && otherEntity.HeaderAuthenticationStaticUserDirectory == null) || (HeaderAuthenticationStaticUserDirectory != null && HeaderAuthenticationStaticUserDirectory.Equals(otherEntity.HeaderAuthenticationStaticUserDirectory)))
														{
															if ((HeaderAuthenticationDynamicUserDirectory == null && otherEntity.HeaderAuthenticationDynamicUserDirectory == null) || (HeaderAuthenticationDynamicUserDirectory != null && HeaderAuthenticationDynamicUserDirectory.Equals(otherEntity.HeaderAuthenticationDynamicUserDirectory)))
															{
																if (AnonymousAccessMode.Equals(otherEntity.AnonymousAccessMode))
																{
																	if ((WindowsAuthenticationEnabledDevicePattern == null && otherEntity.WindowsAuthenticationEnabledDevicePattern == null) || (WindowsAuthenticationEnabledDevicePattern != null && WindowsAuthenticationEnabledDevicePattern.Equals(otherEntity.WindowsAuthenticationEnabledDevicePattern)))
																	{
																		if ((SessionCookieHeaderName == null && otherEntity.SessionCookieHeaderName == null) || (SessionCookieHeaderName != null && SessionCookieHeaderName.Equals(otherEntity.SessionCookieHeaderName)))
																		{
																			if ((SessionCookieDomain == null && otherEntity.SessionCookieDomain == null) || (SessionCookieDomain != null && SessionCookieDomain.Equals(otherEntity.SessionCookieDomain)))
																			{
																				if (HasSecureAttributeHttps.Equals(otherEntity.HasSecureAttributeHttps))
																				{
																					if (SameSiteAttributeHttps.Equals(otherEntity.SameSiteAttributeHttps))
																					{
																						if (HasSecureAttributeHttp.Equals(otherEntity.HasSecureAttributeHttp))
																						{
																							if (SameSiteAttributeHttp.Equals(otherEntity.SameSiteAttributeHttp))
																							{
																								if ((AdditionalResponseHeaders == null && otherEntity.AdditionalResponseHeaders == null) || (AdditionalResponseHeaders != null && AdditionalResponseHeaders.Equals(otherEntity.AdditionalResponseHeaders)))
																								{
																									if (SessionInactivityTimeout.Equals(otherEntity.SessionInactivityTimeout))
																									{
																										if (ExtendedSecurityEnvironment.Equals(otherEntity.ExtendedSecurityEnvironment))
																										{
																											if (DefaultVirtualProxy.Equals(otherEntity.DefaultVirtualProxy))
																											{
																												if ((SamlMetadataIdP == null && otherEntity.SamlMetadataIdP == null) || (SamlMetadataIdP != null && SamlMetadataIdP.Equals(otherEntity.SamlMetadataIdP)))
																												{
																													if ((SamlHostUri == null && otherEntity.SamlHostUri == null) || (SamlHostUri != null && SamlHostUri.Equals(otherEntity.SamlHostUri)))
																													{
																														if ((SamlEntityId == null && otherEntity.SamlEntityId == null) || (SamlEntityId != null && SamlEntityId.Equals(otherEntity.SamlEntityId)))
																														{
																															if ((SamlAttributeUserId == null && otherEntity.SamlAttributeUserId == null) || (SamlAttributeUserId != null && SamlAttributeUserId.Equals(otherEntity.SamlAttributeUserId)))
																															{
																																if ((SamlAttributeUserDirectory == null && otherEntity.SamlAttributeUserDirectory == null) || (SamlAttributeUserDirectory != null && SamlAttributeUserDirectory.Equals(otherEntity.SamlAttributeUserDirectory)))
																																{
																																	if (SamlAttributeSigningAlgorithm.Equals(otherEntity.SamlAttributeSigningAlgorithm))
																																	{
																																		if ((JwtAttributeUserId == null && otherEntity.JwtAttributeUserId == null) || (JwtAttributeUserId != null && JwtAttributeUserId.Equals(otherEntity.JwtAttributeUserId)))
																																		{
																																			if ((JwtAttributeUserDirectory == null && otherEntity.JwtAttributeUserDirectory == null) || (JwtAttributeUserDirectory != null && JwtAttributeUserDirectory.Equals(otherEntity.JwtAttributeUserDirectory)))
																																			{
																																				if ((JwtAudience == null && otherEntity.JwtAudience == null) || (JwtAudience != null && JwtAudience.Equals(otherEntity.JwtAudience)))
																																				{
																																					if ((JwtPublicKeyCertificate == null && otherEntity.JwtPublicKeyCertificate == null) || (JwtPublicKeyCertificate != null && JwtPublicKeyCertificate.Equals(otherEntity.JwtPublicKeyCertificate)))
																																					{
																																						if ((MagicLinkHostUri == null && otherEntity.MagicLinkHostUri == null) || (MagicLinkHostUri != null && MagicLinkHostUri.Equals(otherEntity.MagicLinkHostUri)))
																																						{
																																							if ((MagicLinkFriendlyName == null && otherEntity.MagicLinkFriendlyName == null) || (MagicLinkFriendlyName != null && MagicLinkFriendlyName.Equals(otherEntity.MagicLinkFriendlyName)))
																																							{
																																								if (SamlSlo.Equals(otherEntity.SamlSlo))
																																								{
																																									if (DisableOidcOptionalAttributesParsing.Equals(otherEntity.DisableOidcOptionalAttributesParsing))
																																									{
																																										if ((OidcConfigurationEndpointUri == null && otherEntity.OidcConfigurationEndpointUri == null) || (OidcConfigurationEndpointUri != null && OidcConfigurationEndpointUri.Equals(otherEntity.OidcConfigurationEndpointUri)))
																																										{
																																											if ((OidcClientId == null && otherEntity.OidcClientId == null) || (OidcClientId != null && OidcClientId.Equals(otherEntity.OidcClientId)))
																																											{
																																												if ((OidcClientSecret == null && otherEntity.OidcClientSecret == null) || (OidcClientSecret != null && OidcClientSecret.Equals(otherEntity.OidcClientSecret)))
																																												{
																																													if ((OidcRealm == null && otherEntity.OidcRealm == null) || (OidcRealm != null && OidcRealm.Equals(otherEntity.OidcRealm)))
																																													{
																																														if ((OidcAttributeSub == null && otherEntity.OidcAttributeSub == null) || (OidcAttributeSub != null && OidcAttributeSub.Equals(otherEntity.OidcAttributeSub)))
																																														{
																																															if ((OidcAttributeName == null && otherEntity.OidcAttributeName == null) || (OidcAttributeName != null && OidcAttributeName.Equals(otherEntity.OidcAttributeName)))
																																															{
																																																if ((OidcAttributeGroups == null && otherEntity.OidcAttributeGroups == null) || (OidcAttributeGroups != null && OidcAttributeGroups.Equals(otherEntity.OidcAttributeGroups)))
																																																{
																																																	if ((OidcAttributeEmail == null && otherEntity.OidcAttributeEmail == null) || (OidcAttributeEmail != null && OidcAttributeEmail.Equals(otherEntity.OidcAttributeEmail)))
																																																	{
																																																		if ((OidcAttributeClientId == null && otherEntity.OidcAttributeClientId == null) || (OidcAttributeClientId != null && OidcAttributeClientId.Equals(otherEntity.OidcAttributeClientId)))
																																																		{
																																																			if ((OidcAttributePicture == null && otherEntity.OidcAttributePicture == null) || (OidcAttributePicture != null && OidcAttributePicture.Equals(otherEntity.OidcAttributePicture)))
																																																			{
																																																				if ((OidcScope == null && otherEntity.OidcScope == null) || (OidcScope != null && OidcScope.Equals(otherEntity.OidcScope)))
																																																				{
																																																					return true;
																																																				}
																																																			}
																																																		}
																																																	}
																																																}
																																															}
																																														}
																																													}
																																												}
																																											}
																																										}
																																									}
																																								}
																																							}
																																						}
																																					}
																																				}
																																			}
																																		}
																																	}
																																}
																															}
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Starts from base.GetHashCode and folds in exactly the settings Equals compares, with
		/// null strings adding 0. Each term is multiplied by 397 before the XOR, because * binds
		/// tighter than ^. A true boolean hashes to 1 and so adds 397, while false adds 0. The
		/// default timeout adds 30 × 397 = 11910. Products beyond the Int32 range wrap around
		/// unless the build enables overflow checking.
		/// </summary>
		public override int GetHashCode()
		{
			int hashCode = base.GetHashCode();
			hashCode = hashCode ^ (Prefix != null ? Prefix.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (Description != null ? Description.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (AuthenticationModuleRedirectUri != null ? AuthenticationModuleRedirectUri.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (SessionModuleBaseUri != null ? SessionModuleBaseUri.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (LoadBalancingModuleBaseUri != null ? LoadBalancingModuleBaseUri.GetHashCode() : 0)*397;
			hashCode = hashCode ^ UseStickyLoadBalancing.GetHashCode()*397;
			hashCode = hashCode ^ AuthenticationMethod.GetHashCode()*397;
			hashCode = hashCode ^ HeaderAuthenticationMode.GetHashCode()*397;
			hashCode = hashCode ^ (HeaderAuthenticationHeaderName != null ? HeaderAuthenticationHeaderName.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (HeaderAuthenticationStaticUserDirectory != null ? HeaderAuthenticationStaticUserDirectory.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (HeaderAuthenticationDynamicUserDirectory != null ? HeaderAuthenticationDynamicUserDirectory.GetHashCode() : 0)*397;
			hashCode = hashCode ^ AnonymousAccessMode.GetHashCode()*397;
			hashCode = hashCode ^ (WindowsAuthenticationEnabledDevicePattern != null ? WindowsAuthenticationEnabledDevicePattern.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (SessionCookieHeaderName != null ? SessionCookieHeaderName.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (SessionCookieDomain != null ? SessionCookieDomain.GetHashCode() : 0)*397;
			hashCode = hashCode ^ HasSecureAttributeHttps.GetHashCode()*397;
			hashCode = hashCode ^ SameSiteAttributeHttps.GetHashCode()*397;
			hashCode = hashCode ^ HasSecureAttributeHttp.GetHashCode()*397;
			hashCode = hashCode ^ SameSiteAttributeHttp.GetHashCode()*397;
			hashCode = hashCode ^ (AdditionalResponseHeaders != null ? AdditionalResponseHeaders.GetHashCode() : 0)*397;
			hashCode = hashCode ^ SessionInactivityTimeout.GetHashCode()*397;
			hashCode = hashCode ^ ExtendedSecurityEnvironment.GetHashCode()*397;
			hashCode = hashCode ^ DefaultVirtualProxy.GetHashCode()*397;
			hashCode = hashCode ^ (SamlMetadataIdP != null ? SamlMetadataIdP.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (SamlHostUri != null ? SamlHostUri.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (SamlEntityId != null ? SamlEntityId.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (SamlAttributeUserId != null ? SamlAttributeUserId.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (SamlAttributeUserDirectory != null ? SamlAttributeUserDirectory.GetHashCode() : 0)*397;
			hashCode = hashCode ^ SamlAttributeSigningAlgorithm.GetHashCode()*397;
			hashCode = hashCode ^ (JwtAttributeUserId != null ? JwtAttributeUserId.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (JwtAttributeUserDirectory != null ? JwtAttributeUserDirectory.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (JwtAudience != null ? JwtAudience.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (JwtPublicKeyCertificate != null ? JwtPublicKeyCertificate.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (MagicLinkHostUri != null ? MagicLinkHostUri.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (MagicLinkFriendlyName != null ? MagicLinkFriendlyName.GetHashCode() : 0)*397;
			hashCode = hashCode ^ SamlSlo.GetHashCode()*397;
			hashCode = hashCode ^ DisableOidcOptionalAttributesParsing.GetHashCode()*397;
			hashCode = hashCode ^ (OidcConfigurationEndpointUri != null ? OidcConfigurationEndpointUri.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (OidcClientId != null ? OidcClientId.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (OidcClientSecret != null ? OidcClientSecret.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (OidcRealm != null ? OidcRealm.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (OidcAttributeSub != null ? OidcAttributeSub.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (OidcAttributeName != null ? OidcAttributeName.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (OidcAttributeGroups != null ? OidcAttributeGroups.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (OidcAttributeEmail != null ? OidcAttributeEmail.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (OidcAttributeClientId != null ? OidcAttributeClientId.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (OidcAttributePicture != null ? OidcAttributePicture.GetHashCode() : 0)*397;
			hashCode = hashCode ^ (OidcScope != null ? OidcScope.GetHashCode() : 0)*397;
			return hashCode;
		}

		#region IValidatable Implementation

		/// <summary>
		/// Needs a validator and throws ArgumentNullException for null. Otherwise both the result
		/// and brokenRules come from validator.IsValid for the given operation.
		/// </summary>
		public bool Validate(IValidator<VirtualProxyConfig> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
				throw new ArgumentNullException("validator");

			return validator.IsValid(this, operation, out brokenRules);
		}

		#endregion
		#region IModifiable Implementation
		
		/// <summary>
		/// Calls the base Identify first, then Identify on every owned child in the four child
		/// lists. Server nodes, tags and ProxyServiceSettingss are not visited. Each child list
		/// must be non-null.
		/// </summary>
		public override void Identify()
		{
			base.Identify();
			foreach(CustomPropertyValue child in CustomProperties)
			{
				child.Identify();
			}
			foreach(VirtualProxyConfigSamlAttributeMapItem child in SamlAttributeMap)
			{
				child.Identify();
			}
			foreach(VirtualProxyConfigJwtAttributeMapItem child in JwtAttributeMap)
			{
				child.Identify();
			}
			foreach(VirtualProxyConfigOidcAttributeMapItem child in OidcAttributeMap)
			{
				child.Identify();
			}
			
		}

		/// <summary>
		/// Applies the date to this entity through the base method, then to each item of the same
		/// four owned lists with the same flag. Children therefore end up with the parent's value
		/// for the flagged date.
		/// </summary>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);
			foreach(CustomPropertyValue child in CustomProperties)
			{
				child.ModifyDate(modifyDate, modifyDateFlag);
			}
			foreach(VirtualProxyConfigSamlAttributeMapItem child in SamlAttributeMap)
			{
				child.ModifyDate(modifyDate, modifyDateFlag);
			}
			foreach(VirtualProxyConfigJwtAttributeMapItem child in JwtAttributeMap)
			{
				child.ModifyDate(modifyDate, modifyDateFlag);
			}
			foreach(VirtualProxyConfigOidcAttributeMapItem child in OidcAttributeMap)
			{
				child.ModifyDate(modifyDate, modifyDateFlag);
			}
			
		}

		/// <summary>
		/// Same cascade for the modifying user name: base first, then custom properties and the
		/// three attribute maps. Referenced nodes and tags keep their own values.
		/// </summary>
		public override void ModifyUserName(string modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
			foreach(CustomPropertyValue child in CustomProperties)
			{
				child.ModifyUserName(modifiedByUserName);
			}
			foreach(VirtualProxyConfigSamlAttributeMapItem child in SamlAttributeMap)
			{
				child.ModifyUserName(modifiedByUserName);
			}
			foreach(VirtualProxyConfigJwtAttributeMapItem child in JwtAttributeMap)
			{
				child.ModifyUserName(modifiedByUserName);
			}
			foreach(VirtualProxyConfigOidcAttributeMapItem child in OidcAttributeMap)
			{
				child.ModifyUserName(modifiedByUserName);
			}
			
		}
		
		#endregion
		
		
		#endregion
		
		#region Properties
		
		
		/// <summary>
		/// The cache handle lives on innerObj, so it travels with the inner object. Wrappers from
		/// GetCopyFromCache share it, and ToImmutable and SyncRelatedCache read it through this
		/// property.
		/// </summary>
		private ICachedEntity _cache
		{
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

		/// <summary>
		/// Key marks the ID as the entity key. Like every setter below, this one creates innerObj
		/// if it is missing. When the current inner object is immutable, it first replaces it with
		/// innerObj.ToMutable() and then writes.
		/// </summary>
		[DataMember(Name = "id")]
		[Key]
		[InCondensed]
		[StandardProperty]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public override System.Guid ID
		{
			get { return innerObj.ID; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				// This copy-on-write step makes a cached wrapper editable on its first write
				// instead of throwing, as CheckIsMutable would. Other wrappers keep their own
				// reference to the previous inner object.
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.ID = value;
			}
		}

		/// <summary>
		/// StandardProperty tags the four members GetScalarCopy copies only when
		/// includeStandardProperties is true: ID, CreatedDate, ModifiedDate and ModifiedByUserName.
		/// </summary>
		[DataMember(Name = "createdDate")]
		[Required, StandardProperty]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public override System.DateTime CreatedDate
		{
			get { return innerObj.CreatedDate; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.CreatedDate = value;
			}
		}

		[DataMember(Name = "modifiedDate")]
		[Required, StandardProperty]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public override System.DateTime ModifiedDate
		{
			get { return innerObj.ModifiedDate; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.ModifiedDate = value;
			}
		}

		/// <summary>
		/// MaxLength with no number is the DataAnnotations form for the largest length the store
		/// allows. The constructor starts the value as an empty string.
		/// </summary>
		[DataMember(Name = "modifiedByUserName")]
		[Required, StandardProperty, MaxLength]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public override System.String ModifiedByUserName
		{
			get { return innerObj.ModifiedByUserName; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.ModifiedByUserName = value;
			}
		}


		/// <summary>
		/// Passes the ID straight to innerObj, without the copy-on-write step the setters use. The
		/// call therefore reaches the current inner object even when it is immutable or shared with
		/// another wrapper.
		/// </summary>
		public void CustomPropertiesIdsAddId(Guid id)
		{
			innerObj.CustomPropertiesIdsAddId(id);
		}

		public void CustomPropertiesIdsDeleteId(Guid id)
		{
			innerObj.CustomPropertiesIdsDeleteId(id);
		}

		/// <summary>
		/// Child marks these values as owned. Scalar copies follow childDepth for them, and
		/// Identify, ModifyDate, ModifyUserName and CacheChildRelation cascade into them. In the
		/// cached form, ToImmutable keeps only their IDs.
		/// </summary>
		[DataMember(Name = "customProperties")]
		[Child]
		public virtual List<CustomPropertyValue> CustomProperties
		{
			get { return innerObj.CustomProperties; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.CustomProperties = value;
			}
		}
		
		/// <summary>
		/// Optional text of at most 100 characters; Description allows up to 500.
		/// </summary>
		[DataMember(Name = "prefix")]
		[IsOptional(), MaxLength(100), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String Prefix
		{
			get { return innerObj.Prefix; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.Prefix = value;
			}
		}
		
		[DataMember(Name = "description")]
		[IsOptional(), MaxLength(500), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String Description
		{
			get { return innerObj.Description; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.Description = value;
			}
		}
		
		/// <summary>
		/// This redirect URI shares the 1024-character cap with the session and load-balancing base
		/// URIs and with the SAML host, magic-link host and OIDC configuration endpoint URIs.
		/// </summary>
		[DataMember(Name = "authenticationModuleRedirectUri")]
		[IsOptional(), MaxLength(1024), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String AuthenticationModuleRedirectUri
		{
			get { return innerObj.AuthenticationModuleRedirectUri; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.AuthenticationModuleRedirectUri = value;
			}
		}
		
		[DataMember(Name = "sessionModuleBaseUri")]
		[IsOptional(), MaxLength(1024), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String SessionModuleBaseUri
		{
			get { return innerObj.SessionModuleBaseUri; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.SessionModuleBaseUri = value;
			}
		}
		
		[DataMember(Name = "loadBalancingModuleBaseUri")]
		[IsOptional(), MaxLength(1024), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String LoadBalancingModuleBaseUri
		{
			get { return innerObj.LoadBalancingModuleBaseUri; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.LoadBalancingModuleBaseUri = value;
			}
		}
		
		[DataMember(Name = "useStickyLoadBalancing")]
		[IsOptional(), InCondensed]
		[DefaultValue(false)]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.Boolean UseStickyLoadBalancing
		{
			get { return innerObj.UseStickyLoadBalancing; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.UseStickyLoadBalancing = value;
			}
		}


		/// <summary>
		/// Same direct path to innerObj as the custom property ID helpers, with no copy-on-write.
		/// </summary>
		public void LoadBalancingServerNodesIdsAddId(Guid id)
		{
			innerObj.LoadBalancingServerNodesIdsAddId(id);
		}

		public void LoadBalancingServerNodesIdsDeleteId(Guid id)
		{
			innerObj.LoadBalancingServerNodesIdsDeleteId(id);
		}

		/// <summary>
		/// Reference marks shared objects rather than owned ones. Scalar copies follow refDepth for
		/// this list, and SyncRelatedCache edits each node's own list of config IDs instead of a
		/// single parent ID. None of the cascade methods visit it.
		/// </summary>
		[DataMember(Name = "loadBalancingServerNodes")]
		[Reference, IsOptional(), InCondensed]
		public virtual List<ServerNodeConfiguration> LoadBalancingServerNodes
		{
			get { return innerObj.LoadBalancingServerNodes; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.LoadBalancingServerNodes = value;
			}
		}
		
		/// <summary>
		/// As an enum, the method takes part in Equals and the hash code but is absent from
		/// GetPropertyValues.
		/// </summary>
		[DataMember(Name = "authenticationMethod")]
		[IsOptional(), InCondensed]
		[DefaultValue(AuthenticationMethodEnum.Ticket)]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual AuthenticationMethodEnum AuthenticationMethod
		{
			get { return innerObj.AuthenticationMethod; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.AuthenticationMethod = value;
			}
		}
		
		[DataMember(Name = "headerAuthenticationMode")]
		[IsOptional(), InCondensed]
		[DefaultValue(HeaderAuthenticationModeEnum.NotAllowed)]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual HeaderAuthenticationModeEnum HeaderAuthenticationMode
		{
			get { return innerObj.HeaderAuthenticationMode; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.HeaderAuthenticationMode = value;
			}
		}
		
		[DataMember(Name = "headerAuthenticationHeaderName")]
		[IsOptional(), MaxLength(256), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String HeaderAuthenticationHeaderName
		{
			get { return innerObj.HeaderAuthenticationHeaderName; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.HeaderAuthenticationHeaderName = value;
			}
		}
		
		[DataMember(Name = "headerAuthenticationStaticUserDirectory")]
		[IsOptional(), MaxLength(256), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String HeaderAuthenticationStaticUserDirectory
		{
			get { return innerObj.HeaderAuthenticationStaticUserDirectory; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.HeaderAuthenticationStaticUserDirectory = value;
			}
		}
		
		[DataMember(Name = "headerAuthenticationDynamicUserDirectory")]
		[IsOptional(), MaxLength(256), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String HeaderAuthenticationDynamicUserDirectory
		{
			get { return innerObj.HeaderAuthenticationDynamicUserDirectory; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.HeaderAuthenticationDynamicUserDirectory = value;
			}
		}
		
		[DataMember(Name = "anonymousAccessMode")]
		[IsOptional(), InCondensed]
		[DefaultValue(AnonymousAccessModeEnum.NoAnonymousUser)]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual AnonymousAccessModeEnum AnonymousAccessMode
		{
			get { return innerObj.AnonymousAccessMode; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.AnonymousAccessMode = value;
			}
		}
		
		/// <summary>
		/// Defaults to the text Windows, as the constructor does, with a 256-character cap.
		/// </summary>
		[DataMember(Name = "windowsAuthenticationEnabledDevicePattern")]
		[IsOptional(), MaxLength(256), InCondensed]
		[DefaultValue(@"Windows")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String WindowsAuthenticationEnabledDevicePattern
		{
			get { return innerObj.WindowsAuthenticationEnabledDevicePattern; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.WindowsAuthenticationEnabledDevicePattern = value;
			}
		}
		
		/// <summary>
		/// The only Required string setting apart from the standard properties. It starts as
		/// X-Garvovex-Session in both the attribute and the constructor.
		/// </summary>
		[DataMember(Name = "sessionCookieHeaderName")]
		[Required, MaxLength(256), InCondensed]
		[DefaultValue(@"X-Garvovex-Session")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String SessionCookieHeaderName
		{
			get { return innerObj.SessionCookieHeaderName; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.SessionCookieHeaderName = value;
			}
		}
		
		[DataMember(Name = "sessionCookieDomain")]
		[IsOptional(), MaxLength(256), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String SessionCookieDomain
		{
			get { return innerObj.SessionCookieDomain; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.SessionCookieDomain = value;
			}
		}
		
		/// <summary>
		/// The only boolean setting that starts true.
		/// </summary>
		[DataMember(Name = "hasSecureAttributeHttps")]
		[IsOptional(), InCondensed]
		[DefaultValue(true)]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.Boolean HasSecureAttributeHttps
		{
			get { return innerObj.HasSecureAttributeHttps; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.HasSecureAttributeHttps = value;
			}
		}
		
		/// <summary>
		/// SameSiteAttributeHttps and SameSiteAttributeHttp share the SameSiteAttributeHttpsEnum
		/// type; the HTTPS one starts at Lax and the HTTP one at NoAttribute.
		/// </summary>
		[DataMember(Name = "sameSiteAttributeHttps")]
		[IsOptional(), InCondensed]
		[DefaultValue(SameSiteAttributeHttpsEnum.Lax)]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual SameSiteAttributeHttpsEnum SameSiteAttributeHttps
		{
			get { return innerObj.SameSiteAttributeHttps; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.SameSiteAttributeHttps = value;
			}
		}
		
		[DataMember(Name = "hasSecureAttributeHttp")]
		[IsOptional(), InCondensed]
		[DefaultValue(false)]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.Boolean HasSecureAttributeHttp
		{
			get { return innerObj.HasSecureAttributeHttp; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.HasSecureAttributeHttp = value;
			}
		}
		
		[DataMember(Name = "sameSiteAttributeHttp")]
		[IsOptional(), InCondensed]
		[DefaultValue(SameSiteAttributeHttpsEnum.NoAttribute)]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual SameSiteAttributeHttpsEnum SameSiteAttributeHttp
		{
			get { return innerObj.SameSiteAttributeHttp; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.SameSiteAttributeHttp = value;
			}
		}
		
		[DataMember(Name = "additionalResponseHeaders")]
		[IsOptional(), MaxLength(1024), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String AdditionalResponseHeaders
		{
			get { return innerObj.AdditionalResponseHeaders; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.AdditionalResponseHeaders = value;
			}
		}
		
		/// <summary>
		/// Required and held as a plain Int32; no range attribute is declared on it here.
		/// </summary>
		[DataMember(Name = "sessionInactivityTimeout")]
		[Required, InCondensed]
		[DefaultValue(30)]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.Int32 SessionInactivityTimeout
		{
			get { return innerObj.SessionInactivityTimeout; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.SessionInactivityTimeout = value;
			}
		}
		
		[DataMember(Name = "extendedSecurityEnvironment")]
		[IsOptional(), InCondensed]
		[DefaultValue(false)]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.Boolean ExtendedSecurityEnvironment
		{
			get { return innerObj.ExtendedSecurityEnvironment; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.ExtendedSecurityEnvironment = value;
			}
		}
        
		/// <summary>
		/// String-backed form of the whitelist. It has MaxLength with no limit, no DataMember and
		/// no NotMapped, so contract serialization skips it while storage mapping does not.
		/// GetPropertyValues reads this form for both whitelist keys.
		/// </summary>
		[DefaultValue(@"")]
		[MaxLength]
        #region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public System.String WebsocketCrossOriginWhiteListString
        {
			get { return innerObj.WebsocketCrossOriginWhiteListString; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
        
				innerObj.WebsocketCrossOriginWhiteListString = value;
			}
        }

		/// <summary>
		/// The array form is NotMapped, yet it is the one serialized as
		/// websocketCrossOriginWhiteList. GetScalarCopy, GetFullCopy and ToImmutable carry this
		/// array, not the string form.
		/// </summary>
		[NotMapped]
		[DataMember(Name = "websocketCrossOriginWhiteList")]
		[IsOptional(), InCondensed, MaxLength]
		[DefaultValue(new string[]{})]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String[] WebsocketCrossOriginWhiteList
		{
			get { return innerObj.WebsocketCrossOriginWhiteList; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.WebsocketCrossOriginWhiteList = value;
			}
		}
		
		/// <summary>
		/// Required and starting false; it is compared and hashed like the other flags.
		/// </summary>
		[DataMember(Name = "defaultVirtualProxy")]
		[Required, InCondensed]
		[DefaultValue(false)]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.Boolean DefaultVirtualProxy
		{
			get { return innerObj.DefaultVirtualProxy; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.DefaultVirtualProxy = value;
			}
		}


		/// <summary>
		/// Tag ID helpers also write to innerObj directly, skipping copy-on-write.
		/// </summary>
		public void TagsIdsAddId(Guid id)
		{
			innerObj.TagsIdsAddId(id);
		}

		public void TagsIdsDeleteId(Guid id)
		{
			innerObj.TagsIdsDeleteId(id);
		}

		/// <summary>
		/// Tags are references like server nodes. They count against refDepth in scalar copies, and
		/// on the cached side each tag holds a list of config IDs.
		/// </summary>
		[DataMember(Name = "tags")]
		[Reference, IsOptional(), InCondensed]
		public virtual List<Tag> Tags
		{
			get { return innerObj.Tags; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.Tags = value;
			}
		}
		
		/// <summary>
		/// Optional text capped at 100000 characters, the same cap as JwtPublicKeyCertificate.
		/// </summary>
		[DataMember(Name = "samlMetadataIdP")]
		[IsOptional(), MaxLength(100000), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String SamlMetadataIdP
		{
			get { return innerObj.SamlMetadataIdP; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.SamlMetadataIdP = value;
			}
		}
		
		[DataMember(Name = "samlHostUri")]
		[IsOptional(), MaxLength(1024), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String SamlHostUri
		{
			get { return innerObj.SamlHostUri; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.SamlHostUri = value;
			}
		}
		
		[DataMember(Name = "samlEntityId")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String SamlEntityId
		{
			get { return innerObj.SamlEntityId; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.SamlEntityId = value;
			}
		}
		
		[DataMember(Name = "samlAttributeUserId")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String SamlAttributeUserId
		{
			get { return innerObj.SamlAttributeUserId; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.SamlAttributeUserId = value;
			}
		}
		
		[DataMember(Name = "samlAttributeUserDirectory")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String SamlAttributeUserDirectory
		{
			get { return innerObj.SamlAttributeUserDirectory; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.SamlAttributeUserDirectory = value;
			}
		}
		
		/// <summary>
		/// Starts at SHA1 in both the attribute and the constructor. As an enum it is compared and
		/// hashed but left out of GetPropertyValues.
		/// </summary>
		[DataMember(Name = "samlAttributeSigningAlgorithm")]
		[IsOptional(), InCondensed]
		[DefaultValue(SamlAttributeSigningAlgorithmEnum.SHA1)]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual SamlAttributeSigningAlgorithmEnum SamlAttributeSigningAlgorithm
		{
			get { return innerObj.SamlAttributeSigningAlgorithm; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.SamlAttributeSigningAlgorithm = value;
			}
		}


		public void SamlAttributeMapIdsAddId(Guid id)
		{
			innerObj.SamlAttributeMapIdsAddId(id);
		}

		public void SamlAttributeMapIdsDeleteId(Guid id)
		{
			innerObj.SamlAttributeMapIdsDeleteId(id);
		}

		/// <summary>
		/// SAML map entries are owned children, so copies, the cascade methods and
		/// CacheChildRelation treat them like custom properties.
		/// </summary>
		[DataMember(Name = "samlAttributeMap")]
		[Child, InCondensed]
		public virtual List<VirtualProxyConfigSamlAttributeMapItem> SamlAttributeMap
		{
			get { return innerObj.SamlAttributeMap; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.SamlAttributeMap = value;
			}
		}
		
		[DataMember(Name = "jwtAttributeUserId")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String JwtAttributeUserId
		{
			get { return innerObj.JwtAttributeUserId; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.JwtAttributeUserId = value;
			}
		}
		
		[DataMember(Name = "jwtAttributeUserDirectory")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String JwtAttributeUserDirectory
		{
			get { return innerObj.JwtAttributeUserDirectory; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.JwtAttributeUserDirectory = value;
			}
		}
		
		[DataMember(Name = "jwtAudience")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String JwtAudience
		{
			get { return innerObj.JwtAudience; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.JwtAudience = value;
			}
		}
		
		[DataMember(Name = "jwtPublicKeyCertificate")]
		[IsOptional(), MaxLength(100000), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String JwtPublicKeyCertificate
		{
			get { return innerObj.JwtPublicKeyCertificate; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.JwtPublicKeyCertificate = value;
			}
		}


		public void JwtAttributeMapIdsAddId(Guid id)
		{
			innerObj.JwtAttributeMapIdsAddId(id);
		}

		public void JwtAttributeMapIdsDeleteId(Guid id)
		{
			innerObj.JwtAttributeMapIdsDeleteId(id);
		}

		/// <summary>
		/// JWT map entries are owned in the same way. On the cached side, SyncRelatedCache sets or
		/// clears their single parent ID.
		/// </summary>
		[DataMember(Name = "jwtAttributeMap")]
		[Child, InCondensed]
		public virtual List<VirtualProxyConfigJwtAttributeMapItem> JwtAttributeMap
		{
			get { return innerObj.JwtAttributeMap; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.JwtAttributeMap = value;
			}
		}
		
		/// <summary>
		/// The magic-link host URI shares the 1024-character cap; the friendly name is limited to
		/// 255 characters.
		/// </summary>
		[DataMember(Name = "magicLinkHostUri")]
		[IsOptional(), MaxLength(1024), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String MagicLinkHostUri
		{
			get { return innerObj.MagicLinkHostUri; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.MagicLinkHostUri = value;
			}
		}
		
		[DataMember(Name = "magicLinkFriendlyName")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String MagicLinkFriendlyName
		{
			get { return innerObj.MagicLinkFriendlyName; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.MagicLinkFriendlyName = value;
			}
		}
		
		[DataMember(Name = "samlSlo")]
		[IsOptional(), InCondensed]
		[DefaultValue(false)]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.Boolean SamlSlo
		{
			get { return innerObj.SamlSlo; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.SamlSlo = value;
			}
		}
		
		/// <summary>
		/// A plain flag starting false; like every other boolean here, GetPropertyValues writes it
		/// as True or False.
		/// </summary>
		[DataMember(Name = "disableOidcOptionalAttributesParsing")]
		[IsOptional(), InCondensed]
		[DefaultValue(false)]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.Boolean DisableOidcOptionalAttributesParsing
		{
			get { return innerObj.DisableOidcOptionalAttributesParsing; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.DisableOidcOptionalAttributesParsing = value;
			}
		}
		
		[DataMember(Name = "oidcConfigurationEndpointUri")]
		[IsOptional(), MaxLength(1024), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String OidcConfigurationEndpointUri
		{
			get { return innerObj.OidcConfigurationEndpointUri; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.OidcConfigurationEndpointUri = value;
			}
		}
		
		[DataMember(Name = "oidcClientId")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String OidcClientId
		{
			get { return innerObj.OidcClientId; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.OidcClientId = value;
			}
		}
        
		/// <summary>
		/// Storage form of the OIDC client secret. It carries the CipherText attribute and no
		/// DataMember, so contract serialization leaves it out. GetScalarCopy copies this form.
		/// </summary>
		[DefaultValue(@"")]
		[Garvovex.Sense.ExtendedFramework.Attributes.CipherText, MaxLength]
        #region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public System.String OidcClientSecretString
        {
			get { return innerObj.OidcClientSecretString; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
        
				innerObj.OidcClientSecretString = value;
			}
        }

		/// <summary>
		/// The plain form is NotMapped and PlainText. It is the one serialized as oidcClientSecret,
		/// subject to ShouldSerializeOidcClientSecret. GetFullCopy, ToImmutable, Equals,
		/// GetHashCode and GetPropertyValues use this form.
		/// </summary>
		[NotMapped]
		[DataMember(Name = "oidcClientSecret")]
		[IsOptional(), InCondensed, MaxLength(255), PlainText]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String OidcClientSecret
		{
			get { return innerObj.OidcClientSecret; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.OidcClientSecret = value;
			}
		}

		/// <summary>
		/// Follows the ShouldSerialize naming pattern that .NET serializers such as XmlSerializer
		/// check before writing a property. It is true only when the IncludeMasked bit is set in
		/// SerializationContext. The bitwise AND keeps just that bit, so IncludeMasked combined
		/// with other flags passes and any context without it fails.
		/// </summary>
		public Boolean ShouldSerializeOidcClientSecret()
		{
			return (SerializationContext & Garvovex.Sense.Common.Serialization.SerializationContextFlags.IncludeMasked) == Garvovex.Sense.Common.Serialization.SerializationContextFlags.IncludeMasked;
		}
		
		[DataMember(Name = "oidcRealm")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String OidcRealm
		{
			get { return innerObj.OidcRealm; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.OidcRealm = value;
			}
		}
		
		/// <summary>
		/// The default here matches the constructor; it is the claim name read for the subject
		/// unless an administrator changes it.
		/// </summary>
		[DataMember(Name = "oidcAttributeSub")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"sub")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String OidcAttributeSub
		{
			get { return innerObj.OidcAttributeSub; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.OidcAttributeSub = value;
			}
		}
		
		[DataMember(Name = "oidcAttributeName")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"name")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String OidcAttributeName
		{
			get { return innerObj.OidcAttributeName; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.OidcAttributeName = value;
			}
		}
		
		[DataMember(Name = "oidcAttributeGroups")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"groups")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String OidcAttributeGroups
		{
			get { return innerObj.OidcAttributeGroups; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.OidcAttributeGroups = value;
			}
		}
		
		[DataMember(Name = "oidcAttributeEmail")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"email")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String OidcAttributeEmail
		{
			get { return innerObj.OidcAttributeEmail; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.OidcAttributeEmail = value;
			}
		}
		
		[DataMember(Name = "oidcAttributeClientId")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"client_id")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String OidcAttributeClientId
		{
			get { return innerObj.OidcAttributeClientId; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.OidcAttributeClientId = value;
			}
		}
		
		[DataMember(Name = "oidcAttributePicture")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"picture")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String OidcAttributePicture
		{
			get { return innerObj.OidcAttributePicture; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.OidcAttributePicture = value;
			}
		}
		
		[DataMember(Name = "oidcScope")]
		[IsOptional(), MaxLength(255), InCondensed]
		[DefaultValue(@"Whitespace-separated values")]
		#region Access Securities Attributes
        
        #endregion Access Securities Attributes	
        public virtual System.String OidcScope
		{
			get { return innerObj.OidcScope; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.OidcScope = value;
			}
		}


		public void OidcAttributeMapIdsAddId(Guid id)
		{
			innerObj.OidcAttributeMapIdsAddId(id);
		}

		public void OidcAttributeMapIdsDeleteId(Guid id)
		{
			innerObj.OidcAttributeMapIdsDeleteId(id);
		}

		/// <summary>
		/// OIDC map entries are the last owned child list. SyncRelatedCache clears their parent ID
		/// to Guid.Empty on Delete.
		/// </summary>
		[DataMember(Name = "oidcAttributeMap")]
		[Child, InCondensed]
		public virtual List<VirtualProxyConfigOidcAttributeMapItem> OidcAttributeMap
		{
			get { return innerObj.OidcAttributeMap; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.OidcAttributeMap = value;
			}
		}


		/// <summary>
		/// Like the other ID helpers, these go straight to innerObj without copy-on-write.
		/// </summary>
		public void ProxyServiceSettingssIdsAddId(Guid id)
		{
			innerObj.ProxyServiceSettingssIdsAddId(id);
		}

		public void ProxyServiceSettingssIdsDeleteId(Guid id)
		{
			innerObj.ProxyServiceSettingssIdsDeleteId(id);
		}

		/// <summary>
		/// Navigational marks a list that no cascade method visits and that has no DataMember, so
		/// contract serialization leaves it out. GetScalarCopy always resets it to empty;
		/// GetFullCopy and CopyNavigationalProperties assign it whole. ToImmutable keeps its IDs
		/// only when includeNavigational is true.
		/// </summary>
		[Navigational]
		
		public virtual List<ProxyServiceSettings> ProxyServiceSettingss
		{
			get { return innerObj.ProxyServiceSettingss; }
			set
			{
				if (innerObj == null)
					innerObj = new InnerVirtualProxyConfig();
					
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();

				innerObj.ProxyServiceSettingss = value;
			}
		}
		
		#endregion
	}
}
