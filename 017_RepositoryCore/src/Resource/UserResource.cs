/*
 * Handles user-centred REST operations: listing what a selection of users own, syncing one user
 * from its directory on the central node with an audit record, reading a user's group names, and
 * replacing a user's attributes. User rows come from the injected user repository. Owned objects
 * come from the ownership manager, and each is turned into an OwnedResource whose type name and
 * ObjectType are resolved per object. Group lookups merge stored attributes with transient ones
 * carried in a security header.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Repository.Core.Expressions;
using Repository.Core.Exceptions;
using Repository.Core.Resource.Support;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Users;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Core.Resource.Common;

using Repository.Localization;

namespace Repository.Core.Resource
{
    internal class UserResource : IUserResource
    {
        private readonly ITypeResolver _typeResolver;
        private readonly IModelRepository<User> _userRepository;
        private readonly IOwnerShipManager _ownerShipManager;
        private readonly IExpressionBuilder _expressionBuilder;
        private readonly ISystemInformation _systemInformation;
        private readonly IUserHandler _userHandler;
        private readonly IUserContext _userContext;
        private readonly IQSLogManager _logManager;
        private readonly ILogMaster _logMaster;   

        public UserResource(
            ITypeResolver typeResolver,
            IModelRepository<User> userRepository,
            IOwnerShipManager ownerShipManager,
            IExpressionBuilder expressionBuilder,
            ISystemInformation systemInformation,
            IUserHandler userHandler, IUserContext userContext,
            IQSLogManager logManager,
            ILogMaster logMaster
            )
        {
            _typeResolver = typeResolver;
            _userRepository = userRepository;
            _ownerShipManager = ownerShipManager;
            _expressionBuilder = expressionBuilder;
            _systemInformation = systemInformation;
            _userHandler = userHandler;
            _userContext = userContext;
            _logManager = logManager;
            _logMaster = logMaster;
        }

        [RESTMethodLogging(ManualLogging = true, Service = GarvovexService.QRS)]
        public List<OwnedResource> OwnedResources(Guid selectionid, int limit, string filter, bool appendprivileges)
        {
            // The selection is materialised first, so it is read once before any ownership lookups
            // start.
            var users = _userRepository.GetAllBySelection(selectionid).ToList();

            var resources = new List<OwnedResource>();

            // If filter is null, function below will return null, that could be used as a filter, just all items are selected
            var filterFunc = ExpressionBuilder.CompileAsLambda<OwnedResource, bool>(_expressionBuilder.FromFilter<OwnedResource>(filter, CaseComparator.Lower));

            var count = 0;
            foreach (var user in users)
            {
                foreach (var obj in _ownerShipManager.GetOwnedObjects(user, appendprivileges))
                {
                    // ResourceType is built from the type resolver's mapping of the runtime type.
                    // The cast throws InvalidCastException for an owned object that is not an
                    // IGeneratedRepositoryObject.
                    var resource = new OwnedResource
                        {
                            Owner = user,
                            ResourceType = ModelRegistry.LookupResourceFullName(_typeResolver.GetType(obj.GetType()), false),
                            Resource = (IGeneratedRepositoryObject)obj,
                            ObjectType = GetObjectType(obj)
                        };

                    if (filterFunc != null && !filterFunc(resource)) continue;

                    // count is only compared and incremented when limit is positive, so zero or a
                    // negative limit returns everything. With limit 2, the first two matches are
                    // added (count 0, then 1), and the third sees 2 >= 2 and breaks. The break
                    // leaves only the inner loop, so each later user is still queried and stops at
                    // its first match.
                    if (limit > 0 && count++ >= limit) break;

                    resources.Add(resource);
                }
            }

            // The filter runs before the limit is applied, so only matching items count toward
            // the limit.
            return resources;
        }

        [NodeLimitation(DefinitionEnum.Central)]
        public bool SyncUser(string userDirectory, string userId)
        {
            // The role check here means a node without the central role answers 400 before any
            // sync starts.
            if (!_systemInformation.LocalNode.HasRole(DefinitionEnum.Central))
            {
                throw BackendException.BadRequest(() => "Sync of users can only be made on central node");
            }

            // Only this single user id is synced within the named directory.
            _userHandler.SyncUserDirectory(userDirectory, new[] { userId });

            // The audit entry is written only when a user context was injected. It records
            // CurrentRealUser's directory and id and the caller IP from the environment.
            if (_userContext != null)
            {
                _logMaster.AddAuditSecurityLogging(
                                    _logManager,
                                    GetType(),
                                    _userContext.CurrentRealUser().UserDirectory,
                                    _userContext.CurrentRealUser().UserId,
                                    "Not available",
                                    "0",
                                    "0",
                                    "0",
                                    "0",
                                    null,
                                    string.Empty,
                                    "/qrs/sync/userDirectory/userId",
                                    UseCase.SYNC_USER,
                                    0,
                                    "Success",
                                    SecurityClass.SECURITY,
                                    _userContext.Environment().IP,
                                    string.Format(CultureInfo.InvariantCulture, "User '{0}\\{1}' was synced", userDirectory.ToUpper(CultureInfo.InvariantCulture), userId),
                                    null);
            }            

            // Any failure surfaces as an exception, so a normal return is always true.
            return true;
        }

        [RESTMethodLogging(Service = GarvovexService.QRS, AuditSecurityLog = true, SecurityClassType = SecurityClass.SECURITY, UseCase = UseCase.GET_USER_GROUPS_USER)]
        public List<string> Groups(string userDirectory, string userId, string securityHeader="")
        {
            // A missing user yields ValidationFailedException rather than an empty list.
            User user = _userRepository.GetOrDefault(u => u.UserDirectory == userDirectory && u.UserId == userId);
            if (user == null)
                throw new ValidationFailedException(() => QRS.repository_core_resource_securityruleauditresource_specified_user_not_found);

            // Attribute types are compared lower-cased, so "Group" and "GROUP" also count; the
            // values are returned as stored.
            var userGroups = from a in user.Attributes
                             where a.AttributeType.ToLowerInvariant() == "group"
                             select a.AttributeValue;
            // Transient group attributes come from the security header and non-string entries are
            // skipped; the default empty header is passed through unchanged.
            var transientGroups = from t in new global::Repository.Core.Security.Environment(securityHeader).GetTransientAttribute("group")
                                  where t is string
                                  select t.ToString();
            // Distinct uses case-sensitive string equality, so "Sales" and "sales" both remain in
            // the result.
            return userGroups.Concat(transientGroups).Distinct().ToList();
        }
        /// <summary>
        /// Looks up a property named ObjectType by reflection, so any repository type works; a type
        /// without that property gives an empty string.
        /// </summary>
        private static string GetObjectType(IRepositoryObject obj)
        {
            var propertyInfo = PropertyInfoCache.GetProperty(obj.GetType(), "ObjectType");
            return propertyInfo != null ? (string)propertyInfo.GetValue(obj, null) : string.Empty;
        }
        [RESTMethodLogging(Service = GarvovexService.QRS)]
        public void Attributes(string userDirectory, string userId, UserAttribute[] attributes)
        {
            // Only service accounts may replace attributes; any other caller gets a
            // SecurityException before the user is even looked up.
            if (!_userContext.CurrentUser().IsServiceAccount())
            {
                throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden, null);
            }

            User user = _userRepository.GetOrDefault(i => i.UserId == userId && i.UserDirectory == userDirectory);
            if (user == null)
            {
                throw new ValidationFailedException(() => QRS.repository_core_resource_securityruleauditresource_specified_user_not_found);
            }
            // The new list is built before Clear, so a null attributes array makes Select throw
            // ArgumentNullException while the stored attributes stay intact. ExternalId is set to
            // the attribute value, and no other input fields are carried over.
            var attrs = attributes.Select(attr => new UserAttribute
            {
                AttributeType = attr.AttributeType,
                AttributeValue = attr.AttributeValue,
                ExternalId = attr.AttributeValue
            }).ToList();
            // Clear followed by AddRange replaces the whole set, so an empty array leaves the user
            // with no attributes.
            user.Attributes.Clear();
            user.Attributes.AddRange(attrs);
            // RemovedExternally is reset on every successful call, even when the new attribute
            // list is empty.
            user.RemovedExternally = false;
            _userRepository.Identify(user);
            _userRepository.Update(user);
        }
    }
}
