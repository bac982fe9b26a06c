/*
 * Restricts which interface methods can be called on this node, based on the roles the local node
 * holds. The constructor runs once and uses reflection to find the interface methods whose
 * implementations carry NodeLimitationAttribute, and builds a lookup from each such method to its
 * allowed roles. IsMethodAvailable then checks each parsed request against that lookup. Methods
 * that are not in the lookup are never restricted.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Repository.Core.Resource.Support
{
    class NodeMethodLimiter : IMethodLimiter
    {
        private readonly ISystemInformation _systemInformation;
        /// <summary>
        /// Keyed by the interface method rather than the class method, so that lookups match the
        /// method resolved for a request.
        /// </summary>
        private readonly Dictionary<MethodInfo, DefinitionEnum[]> _limitedMethods = new Dictionary<MethodInfo, DefinitionEnum[]>();

        public NodeMethodLimiter(ISystemInformation systemInformation, ICollection<Type> resourceTypes)
        {
            _systemInformation = systemInformation;

            // Only types in the assembly that defines this object's type are scanned.
            foreach (var classType in Assembly.GetAssembly(GetType()).GetTypes().Where(t => !t.IsInterface))
            {
                foreach (var resourceType in resourceTypes)
                {
                    if (resourceType.IsAssignableFrom(classType))
                    {
                        foreach (var classMethod in classType.GetMethods())
                        {
                            var limitationAttributes = classMethod.GetCustomAttributes<NodeLimitationAttribute>().ToArray();

                            if (limitationAttributes.Any())
                            {
                                // GetInterfaceMap requires resourceType to be an interface type.
                                var interfaceMethod = FindInterfaceMethod(resourceType, classType, classMethod);
                                if (interfaceMethod != null)
                                    _limitedMethods[interfaceMethod] = limitationAttributes.SelectMany(a => a.Roles).ToArray();
                            }
                        }
                    }
                }
            }
        }

        private MethodInfo FindInterfaceMethod(Type interfaceType, Type classType, MethodInfo classMethod)
        {
            var map = classType.GetInterfaceMap(interfaceType);

            for (int i = 0; i < map.InterfaceMethods.Length; i++)
            {
                if (classMethod.Equals(map.TargetMethods[i]))
                {
                    return map.InterfaceMethods[i];
                }
            }

            return null;
        }

        public bool IsMethodAvailable(ParsedRequest request)
        {
            if (request.Method != null && _limitedMethods.TryGetValue(request.Method, out var allowedForRoles))
            {
                // Allowed if any local role matches. For example, a node with one role whose
                // Definition appears in the list passes. An attribute with no roles lists nothing,
                // so the method is always refused.
                return _systemInformation.LocalNode.Roles.Select(r => r.Definition).Any(r => allowedForRoles.Contains(r));
            }

            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    sealed class NodeLimitationAttribute : Attribute
    {
        public DefinitionEnum[] Roles { get; private set; }

        public NodeLimitationAttribute(params DefinitionEnum[] roles)
        {
            Roles = roles;
        }
    }
}
