/*
 * Picks the JSON contract resolver for a REST request from its HTTP method, root path, URI
 * template, resource method and return type. A few fixed paths get the complete or entity-wrapper
 * resolver, and GETs returning a list of model objects get the shared condensed resolver. All
 * other requests get a full resolver built for the root type and cached per type. The shared
 * resolvers are created once in the constructor and reused across requests.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Serialization;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Serialization.ContractResolver;
using Repository.Core.Resource;
using Repository.Domain;

namespace Repository.Core.ContractResolvers
{
    public class RepositoryContractResolverFactory : IContractResolverFactory
    {
        private readonly ITypeResolver _typeResolver;
        private readonly ConcurrentDictionary<Type, RepositoryFullContractResolver> _repositoryFullContractResolvers;
        private readonly DefaultEntityWrapperContractResolver _defaultEntityWrapperContractResolver;
        private readonly RepositoryCompleteContractResolver _repositoryCompleteContractResolver;
        private readonly CondensedContractResolver _condensedContractResolver;

        public RepositoryContractResolverFactory(ITypeResolver typeResolver)
        {
            _typeResolver = typeResolver;
            _repositoryFullContractResolvers = new ConcurrentDictionary<Type, RepositoryFullContractResolver>();
            _defaultEntityWrapperContractResolver = new DefaultEntityWrapperContractResolver();
            _repositoryCompleteContractResolver = new RepositoryCompleteContractResolver();
            _condensedContractResolver = new CondensedContractResolver(_typeResolver);
        }

        public IContractResolver Create(ParsedRequest parsedRequest)
        {
            var modelType = GetModelTypeFromGenericList(parsedRequest.Method.ReturnType);
            // For a list of models the root type is the element type; otherwise it is the declared
            // return type itself.
            var rootType = modelType ?? parsedRequest.Method.ReturnType;
            // Cases are tried in order, so the special paths must stay above the generic GET case
            // for the condensed resolver.
            switch (parsedRequest.HTTPMethod)
            {
                // These POST paths fall through to the GET case after them and share its result.
                // In that GET case && binds tighter than ||, so the URI template test applies only
                // to /notification.
                case HTTPMethod.POST when parsedRequest.ParsedMethod.RootPath == "/systemrule/security/audit"
                    || parsedRequest.ParsedMethod.RootPath == "/systemrule/sync/audit"
                    || parsedRequest.ParsedMethod.RootPath == "/sync":
                //GET
                case HTTPMethod.GET when parsedRequest.ParsedMethod.RootPath == "/userdirectoryconnector"
                    || parsedRequest.ParsedMethod.RootPath == "/systemrule/security/audit"
                    || parsedRequest.ParsedMethod.RootPath == "/sync"
                    || parsedRequest.ParsedMethod.RootPath == "/deletedentity"
                    || parsedRequest.ParsedMethod.RootPath == "/notification" && parsedRequest.URITemplate == "changes/full?since={since}&typeFilters={typeFilters}":
                    return _repositoryCompleteContractResolver;

                // Only GetAllDefaults on the about/api resource gets the wrapper resolver; other
                // methods on that path go on to the later cases.
                case HTTPMethod.GET when parsedRequest.ParsedMethod.RootPath == "/about/api" && parsedRequest.ParsedMethod.ResourceType == typeof(IAboutAPIResource) && parsedRequest.Method.Name == nameof(IAboutAPIResource.GetAllDefaults):
                    return _defaultEntityWrapperContractResolver;

                // A GET that returns a model list is condensed unless its path has a "full"
                // segment.
                case HTTPMethod.GET when modelType != null && parsedRequest.ParsedMethod.PathParts.All(x => x.Value.ToLower(CultureInfo.CurrentCulture) != "full"):
                    // Path parts are lowercased with the current culture, so a segment written
                    // FULL also counts.
                    return _condensedContractResolver;
            }

            // A resolver is built only when none is stored for the type. Under concurrent calls
            // the factory may run more than once, but only one instance is kept.
            return _repositoryFullContractResolvers.GetOrAdd(rootType, rt => new RepositoryFullContractResolver(_typeResolver, rt));
        }

        /// <summary>
        /// Checks the type itself and every interface it implements for IEnumerable&lt;T&gt;. It
        /// returns the first T that is a registered model type and not a shadow model type, or null
        /// if there is none. For example, List&lt;X&gt; yields X when X is such a model type.
        /// </summary>
        private static Type GetModelTypeFromGenericList(Type type) =>
            new[] { type }.Concat(type.GetInterfaces())
                .Where(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IEnumerable<>))
                .Select(x => x.GetGenericArguments().FirstOrDefault())
                .Where(x => x != null)
                .Where(ModelRegistry.IsModelObjectType)
                .FirstOrDefault(x => !ModelRegistry.IsShadowModelType(x));
    }
}
