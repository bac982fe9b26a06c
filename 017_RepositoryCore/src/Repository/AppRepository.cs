/*
 * Two repositories add domain rules around the generic model repository: one for apps and one for
 * custom property definitions. AppRepository fills computed fields on read and refuses to add apps
 * that are already published. After an add it creates an empty AppContent for apps that have none.
 * Updates run in one transaction that moves dependent objects to a new owner, enforces publish,
 * unpublish and stream-move permissions, and then runs the base update. Deletes clear TargetAppId
 * on apps that point at the deleted ones and then write audit entries.
 * CustomPropertyDefinitionRepository deletes stored values that a definition change or delete
 * would leave behind.
 */
using Autofac;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Helper;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Localization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Repository.Core.Repository
{
    /// <summary>
    /// App repository whose overrides plug into the base add, update, delete and read hooks; the
    /// publish rules and owner propagation all run inside the base pipeline's calls.
    /// </summary>
    internal class AppRepository : ModelRepository<App>, IAppRepository
    {
        #region Constructor

        private readonly IUserContext _userContext;
        private readonly ISecurityAllowance _securityAllowance;
        private readonly IAppSizeCache _appSizeCache;
        /// <summary>
        /// Resolved on first use through Value, inside AddObjectsForOwnerChange and UpdateObjects
        /// only.
        /// </summary>
        private readonly Lazy<IModelRepository<AppObject>> _appObjectRepository;
        private readonly IModelRepository<AppDataSegment> _appDataSegmentRepository;
        private readonly IModelRepository<Stream> _streamRepository;
        private readonly IPrivileges _privileges;
        private readonly INodeConfig _nodeConfig;

        /// <summary>
        /// Logger for the Rest facility, tied to the runtime type; only ExecuteDeleteMany writes to
        /// it.
        /// </summary>
        private IQSLog AuditLog { get; }

        public AppRepository(ITypeResolver typeResolver, ITransactionRepository repository, ISecurityFilter securityFilter, Lazy<IModelRepository<AppObject>> appObjectRepository,
            IModelRepository<AppDataSegment> appDataSegmentRepository, IModelRepository<Stream> streamRepository, ICollector<App> collector, IQSLogManager logManager, IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil, IExpressionBuilder expressionBuilder, IUserContext userContext, IPrivileges privileges, ITransactionUtility transactionUtility, INodeConfig nodeConfig,
            ISecurityAllowance securityAllowance, IEntityValidator<App> validator, IAppSizeCache appSizeCache)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            _userContext = userContext;
            _securityAllowance = securityAllowance;
            _appSizeCache = appSizeCache;
            _appObjectRepository = appObjectRepository;
            _appDataSegmentRepository = appDataSegmentRepository;
            _streamRepository = streamRepository;
            _privileges = privileges;
            _nodeConfig = nodeConfig;
            AuditLog = logManager.GetLogger(Facility.Rest, GetType());
        }

        #endregion

        /// <summary>
        /// Changes the passed instance and returns it: availability is always Available, and
        /// FileSize comes from the size cache by app ID. When the node config hides definitions,
        /// each property's definition is replaced by a new object that keeps only ID and Name.
        /// </summary>
        protected override App SetVirtualProperties(App item)
        {
            item.AvailabilityStatus = AppAvailabilityStatus.Available;

            item.FileSize = _appSizeCache.Get(item.ID);

            if (_nodeConfig.AppConfig.HideCustomPropertyDefinition.Value)
            {
                item.CustomProperties.ForEach(prop =>
                {
                    prop.Definition = new CustomPropertyDefinition { ID = prop.Definition.ID, Name = prop.Definition.Name };
                });
            }

            return item;
        }

        /// <summary>
        /// Runs on the whole batch before it is stored: the first app with a stream or a Published
        /// flag throws, and apps checked before it already had PublishTime reset. Otherwise it
        /// always returns true.
        /// </summary>
        protected override bool PreAddMany(ref List<App> items)
        {
            foreach (App app in items)
            {
                if (app.Stream != null || app.Published)
                {
                    throw new SecurityException(() => QRS.repository_core_repository_apprepository_add_publish_forbidden);
                }

                // SQLMinValue marks an app that has never been published; HandlePublishProperties
                // writes the same marker when the stream is removed.
                app.PublishTime = DateTimeUtilities.SQLMinValue;
            }

            return true;
        }

        /// <summary>
        /// Runs with elevated privileges and builds one new AppContent for each added app that has
        /// no contents. All of them are stored in a single AddMany call, which runs even when the
        /// list is empty. The items are returned unchanged.
        /// </summary>
        protected override IEnumerable<App> PostAddMany(IEnumerable<Guid> ids, IEnumerable<App> items, bool appendPrivileges, long privilegesFilter)
        {
            using (_privileges.ElevatePrivileges())
            {
                List<AppContent> appContents = new List<AppContent>();

                foreach (App app in items.Where(x => !x.AppContents.Any()))
                {
                    AppContent appContent = new AppContent
                    {
                        App = app
                    };
                    appContent.Identify();

                    appContents.Add(appContent);
                }

                RepositoryFactory.GetModelRepository<AppContent>().AddMany(appContents, false);
            }

            return items;
        }

        /// <summary>
        /// The whole update runs in one transaction. Owner-change dependents are first collected
        /// across all pairs, and publish rules run per pair, where a SecurityException or
        /// ValidationFailedException ends the transaction. Dependents are then updated before the
        /// apps themselves, through the base update; ret is filled inside the lambda and returned
        /// after it completes.
        /// </summary>
        protected override IEnumerable<App> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<App>> itemPairs)
        {
            var ret = new List<App>();

            TransactionUtility.RunInTransaction(() =>
            {
                List<AppObject> appObjects = new List<AppObject>();
                List<AppDataSegment> appDataSegments = new List<AppDataSegment>();
                //Update owner
                foreach (var pair in itemPairs)
                {
                    App app = pair.Item;
                    App persistedApp = pair.PersistedItem;

                    // Owner IDs are compared on both versions, so both owners must be set.
                    if (app.Owner.ID != persistedApp.Owner.ID)
                    {
                        AddObjectsForOwnerChange(app, persistedApp, appObjects, appDataSegments);
                    }

                    // itemPairs is passed along so that unpublishing does not touch referring apps
                    // that are part of this same batch.
                    HandlePublishProperties(app, persistedApp, itemPairs);
                }

                UpdateObjects(appObjects, appDataSegments);

                ret = base.ExecuteUpdateMany(itemPairs).ToList();
            });

            return ret;
        }

        /// <summary>
        /// Deletes the apps and clears references to them in one transaction. Audit entries, one
        /// per app, are written only after the transaction call returns.
        /// </summary>
        protected override void ExecuteDeleteMany(IEnumerable<App> items)
        {
            // A sequence that is not already a list is enumerated once into a list, so the base
            // delete, ToArray and the audit loop all see the same apps.
            IEnumerable<App> apps = items as IList<App> ?? items.ToList();

            TransactionUtility.RunInTransaction(() =>
            {
                base.ExecuteDeleteMany(apps);

                // A null itemPairs means no app is excluded, so every app that targets a deleted
                // app gets its target cleared.
                ResetTargetOnReferringApps(null, apps.ToArray());
            });

            foreach (var app in apps)
            {
                AuditLog.Info(new AuditLogData(AuditLogData.UserAction.Delete, UserContext, app.ID),
                    () => string.Format(CultureInfo.InvariantCulture, "App delete"));
            }
        }

        /// <summary>
        /// With security off, loads the app's objects and data segments whose owner is the app's
        /// previous owner, gives them the new owner and appends them to the caller's lists. For
        /// example, if the owner changes from A to B, an object owned by A moves to B and an object
        /// owned by C stays with C.
        /// </summary>
        private void AddObjectsForOwnerChange(App app, App persistedApp, List<AppObject> appObjects, List<AppDataSegment> appDataSegments)
        {
            using (_privileges.DisableSecurity())
            {
                IEnumerable<AppObject> objects = _appObjectRepository.Value.GetAll(x => x.App != null && x.App.ID == app.ID && x.Owner != null && x.Owner.ID == persistedApp.Owner.ID);
                IEnumerable<AppDataSegment> segments = _appDataSegmentRepository.GetAll(x => x.App != null && x.App.ID == app.ID && x.Owner != null && x.Owner.ID == persistedApp.Owner.ID);

                foreach (var obj in objects)
                {
                    obj.Owner = app.Owner;
                    appObjects.Add(obj);
                }

                foreach (var segment in segments)
                {
                    segment.Owner = app.Owner;
                    appDataSegments.Add(segment);
                }
            }
        }

        /// <summary>
        /// With security off, updates both lists. An EntityNotFoundException from either call is
        /// swallowed, so the segment update still runs and the app update goes ahead.
        /// </summary>
        private void UpdateObjects(List<AppObject> appObjects, List<AppDataSegment> appDataSegments)
        {
            using (_privileges.DisableSecurity())
            {
                try
                {
                    _appObjectRepository.Value.UpdateMany(appObjects, false);
                }
                catch (EntityNotFoundException)
                {
                }

                try
                {
                    _appDataSegmentRepository.UpdateMany(appDataSegments, false);
                }
                catch (EntityNotFoundException)
                {
                }
            }
        }

        /// <summary>
        /// Checks three stream transitions against the persisted version: adding a stream needs
        /// PublishApp, and removing one needs UnpublishApp. Moving between streams needs PublishApp
        /// or approval from the security allowance for the old and new stream. Adding or moving
        /// sets PublishTime to the current UTC time.
        /// </summary>
        private void HandlePublishProperties(App app, App persistedApp, IEnumerable<RepositoryObjectPair<App>> itemPairs)
        {
            if (IsSettingStream(app, persistedApp))
            {
                if (!_userContext.UserActions.IsAnySet(UserActions.PublishApp))
                    throw new SecurityException(() => QRS.repository_core_repository_apprepository_update_publish_forbidden);

                app.PublishTime = DateTime.UtcNow;
            }

            if (IsUnsettingStream(app, persistedApp))
            {
                if (!_userContext.UserActions.IsAnySet(UserActions.UnpublishApp))
                    throw new SecurityException(() => QRS.repository_core_repository_apprepository_update_unpublish_forbidden);

                ResetTargetOnReferringApps(itemPairs, app);
            }

            if (IsChangingStream(app, persistedApp))
            {
                if (!_userContext.UserActions.IsAnySet(UserActions.PublishApp))
                {
                    // The full target stream is loaded by ID so the allowance check gets the
                    // entity, not just the reference from the request.
                    Stream appStream = _streamRepository.Get(app.Stream.ID);
                    if (!_securityAllowance.AllowMoveAppBetweenStreams(app, persistedApp.Stream, appStream))
                        throw new SecurityException(() => QRS.repository_core_repository_apprepository_update_publish_forbidden);
                }

                app.PublishTime = DateTime.UtcNow;
            }

            // The stream and the Published flag must agree. For example, a stream with Published
            // false throws, and no stream with Published false but an old PublishTime resets that
            // time to the never-published marker.
            if ((app.Stream != null && !app.Published)
               || (app.Stream == null && app.Published))
            {
                throw new ValidationFailedException(() => QRS.repository_core_repository_apprepository_update_publishflag_forbidden);
            }
            else if (app.Stream == null && app.PublishTime != DateTimeUtilities.SQLMinValue)
            {
                app.PublishTime = DateTimeUtilities.SQLMinValue;
            }
        }

        private bool IsSettingStream(App app, App persistedApp)
        {
            return app.Stream != null && persistedApp.Stream == null;
        }

        private bool IsUnsettingStream(App app, App persistedApp)
        {
            return app.Stream == null && persistedApp.Stream != null;
        }

        /// <summary>
        /// Only a different stream ID counts as a move; the same ID with other changed fields does
        /// not.
        /// </summary>
        private bool IsChangingStream(App app, App persistedApp)
        {
            return app.Stream != null && persistedApp.Stream != null && app.Stream.ID != persistedApp.Stream.ID;
        }

        /// <summary>
        /// With security off, finds every app whose TargetAppId is one of the given apps, clears
        /// that target and saves them. Apps in the current update batch are skipped, so they are
        /// not overwritten. For example, unpublishing X while Y and Z target X and Z is in the
        /// batch updates only Y.
        /// </summary>
        private void ResetTargetOnReferringApps(IEnumerable<RepositoryObjectPair<App>> itemPairs,
            params App[] apps)
        {
            // We must disable security since normal users may not update target app id.
            using (_privileges.DisableSecurity())
            {
                var ids = new HashSet<Guid>(apps.Select(item => item.ID));
                // Uses the persisted IDs of the batch; null when called from delete, which
                // disables the exclusion.
                var itemIds = itemPairs == null ? null : new HashSet<Guid>(itemPairs.Select(item => item.PersistedItem.ID));

                var referringApps = GetAll(app => ids.Contains(app.TargetAppId))
                    .Where(item => itemIds == null || !itemIds.Contains(item.ID)).ToList();

                foreach (var referringApp in referringApps)
                {
                    referringApp.TargetAppId = new Guid();
                }

                UpdateMany(referringApps);
            }
        }

        /// <summary>
        /// Gives the item a name no other app uses, comparing names in lower case and with elevated
        /// privileges so that apps hidden from the user also count. For example, with "Sales" and
        /// "Sales - copy" taken, counter -1 tries "Sales", 0 tries "Sales - copy", and 1 sets
        /// "Sales - copy (1)".
        /// </summary>
        protected void SetUniqueName(App item, string name)
        {
            var nameProperty = ModelRegistry.LookupModelObjectNameProperty(typeof(App));

            // Only a string name property can be suffixed; any other type leaves the item
            // unchanged.
            if (nameProperty.PropertyType != typeof(string))
            {
                return;
            }

            // A null or empty name falls back to the item's current name value.
            var itemName = string.IsNullOrEmpty(name)
                ? (string)nameProperty.GetValue(item, null)
                : name;

            bool match = false;
            int counter = -1;
            while (!match)
            {
                var newName = counter == -1 ? itemName : counter == 0 ? itemName + " - copy" : itemName + string.Format(CultureInfo.InvariantCulture, " - copy ({0})", counter);

                var expr = _expressionBuilder.MakeComparisonExpression<App>(ComparisonOperator.Eq, nameProperty.Name, newName, CaseComparator.Lower);
                var apps = GetAllWithElevatedPrivileges(expr);
                if (!apps.Any())
                {
                    nameProperty.SetValue(item, newName, null);
                    match = true;
                }

                counter++;
            }
        }

        /// <summary>
        /// Runs GetAll inside an elevated scope that ends when the method returns.
        /// </summary>
        private IEnumerable<App> GetAllWithElevatedPrivileges(System.Linq.Expressions.Expression expression)
        {
            using (Privileges.ElevatePrivileges())
            {
                return GetAll(expression);
            }
        }
    }

    /// <summary>
    /// Definition repository that deletes stored values which would no longer match their
    /// definition after an update or delete.
    /// </summary>
    internal class CustomPropertyDefinitionRepository : ModelRepository<CustomPropertyDefinition>, ICustomPropertyDefinitionRepository
    {
        #region Constructor

        private readonly IModelRepository<CustomPropertyValue> _custPropertyValueRepository;

        public CustomPropertyDefinitionRepository(ITypeResolver typeResolver, ITransactionRepository repository, ISecurityFilter securityFilter, ICollector<CustomPropertyDefinition> collector, IQSLogManager logManager, IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil, IExpressionBuilder expressionBuilder, IUserContext userContext, IPrivileges privileges, ITransactionUtility transactionUtility, INodeConfig nodeConfig, IEntityValidator<CustomPropertyDefinition> validator,
            IModelRepository<CustomPropertyValue> custPropertyValueRepository)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            _custPropertyValueRepository = custPropertyValueRepository;
        }

        #endregion

        public bool EntityHasCustomProperty<T>(string customPropertyName) where T : class, IRepositoryObject
        {
            return EntityHasCustomProperty(typeof(T), customPropertyName);
        }

        /// <summary>
        /// Reduces the type to the text after the last '.', e.g. Repository.Domain.Model.App
        /// becomes App. It loads every definition with the given name and returns true if any of
        /// them lists that text in ObjectTypes.
        /// </summary>
        public bool EntityHasCustomProperty(Type rootModelType, string customPropertyName)
        {
            System.Linq.Expressions.Expression<Func<CustomPropertyDefinition, bool>> filter = x => x.Name == customPropertyName;
            string rootModelTypeString = rootModelType.ToString().Split('.').Last();
            List<CustomPropertyDefinition> defs = Repository.Find(filter).ToList();
#pragma warning disable QER0501 // Consider using enumerable.internalpluck
            return defs.Any(def => def.ObjectTypes.Contains(rootModelTypeString));
#pragma warning restore QER0501 // Consider using enumerable.internalpluck
        }

        /// <summary>
        /// Within one transaction, works out per pair which choice values and object types the
        /// update drops, deletes the matching values, then runs the base update.
        /// </summary>
        protected override IEnumerable<CustomPropertyDefinition> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<CustomPropertyDefinition>> itemPairs)
        {
            var ret = new List<CustomPropertyDefinition>();

            TransactionUtility.RunInTransaction(() =>
            {
                foreach (var pair in itemPairs)
                {
                    CustomPropertyDefinition item = pair.Item;
                    CustomPropertyDefinition persistedItem = pair.PersistedItem;

                    // When definition is updated by removing choice values, remove the custom property values
                    List<string> removedChoiceValues = persistedItem.ChoiceValues.Except(item.ChoiceValues).ToList();
                    // Except gives the set difference. For example, persisted {Red, Green, Blue}
                    // and new {Red, Blue} leave {Green}; the persisted item is passed on because
                    // its CustomPropertyValues are the stored ones.
                    List<string> removedObjectTypes = persistedItem.ObjectTypes.Except(item.ObjectTypes).ToList();

                    if (removedChoiceValues.Any() || removedObjectTypes.Any())
                    {
                        RemoveValues(persistedItem, removedChoiceValues, removedObjectTypes);

                    }
                }

                ret = base.ExecuteUpdateMany(itemPairs).ToList();
            });

            return ret;
        }

        #region Private methods

        // Remove any CustomPropertyValue if present, you cannot have a custom property value that does not have a definition.
        protected override void ExecuteDeleteMany(IEnumerable<CustomPropertyDefinition> items)
        {
            // Values are deleted before their definitions, in the same transaction. Only
            // definitions with choice values have values deleted here, matched by value; others go
            // straight to the base delete.
            TransactionUtility.RunInTransaction(() =>
            {
                foreach (var item in items)
                {
                    if (item.ChoiceValues.Any())
                    {
                        RemoveValues(item, item.ChoiceValues);
                    }
                }

                base.ExecuteDeleteMany(items);
            });
        }

        /// <summary>
        /// With elevated privileges, collects value IDs that match a removed choice. When object
        /// types are given, it also collects values whose navigational property named after a
        /// removed type is set, then deletes each distinct ID once.
        /// </summary>
        private void RemoveValues(CustomPropertyDefinition item, IEnumerable<string> choiceValues, IEnumerable<string> objectTypes = null)
        {
            using (Privileges.ElevatePrivileges())
            {
                List<Guid> customPropertyToDelete = new List<Guid>();

                foreach (var choiceValue in choiceValues)
                {
                    customPropertyToDelete.AddRange(item.CustomPropertyValues.Where(cpValue => choiceValue == cpValue.Value).Select(cpValue => cpValue.ID));
                }

                if (objectTypes != null && objectTypes.Any())
                {
                    foreach (CustomPropertyValue cpValue in item.CustomPropertyValues)
                    {
                        // Property names must equal the object type strings exactly; a value
                        // attached to an App through its App property matches when App is removed.
                        if (cpValue.GetType().GetProperties().FirstOrDefault(prop => Attribute.IsDefined(prop, typeof(NavigationalAttribute))
                                                                                && objectTypes.Contains(prop.Name)
                                                                                && prop.GetValue(cpValue, null) != null) != null)
                        {
                            customPropertyToDelete.Add(cpValue.ID);
                        }
                    }
                }

                // Distinct stops a value that matches both a choice and an object type from being
                // deleted twice.
                foreach (var customPropertyID in customPropertyToDelete.Distinct())
                {
                    _custPropertyValueRepository.Delete(customPropertyID);
                }
            }
        }

        #endregion
    }
}
