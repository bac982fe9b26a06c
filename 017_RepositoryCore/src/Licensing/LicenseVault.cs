/*
 * Serves and stores licenses per product level by combining an in-memory vault-item cache, the
 * License repository reached through work scopes, and a license backend that turns License
 * entities into vault items. Reads try the cache first and fall back to fetching database licenses
 * through the backend. Add, Update and Delete check rights, and Add and Update also enforce one
 * license per product level. Those two then persist inside a transaction under a shared lock, copy
 * audit fields back and refresh the cache, and some outcomes register background pushers
 * afterwards. When a License changes on another node, the change-monitor handler flushes the cache
 * and calls Refresh, which re-fetches every persisted license, writes back entities the backend
 * altered, and evicts cached items no longer in the database.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using Devart.Data.PostgreSql;
using EntityFramework.Extensions;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.BackgroundWork;
using Repository.Core.DataCollection;
using Repository.Core.Exceptions;
using Repository.Core.Licensing.Extensions;
using Repository.Core.Licensing.LicenseServer;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Notification;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Licensing
{
	public class LicenseVault : ILicenseVault
	{
		/// <summary>
		/// Used only by Refresh to decide whether the entity rebuilt by the backend differs from
		/// the persisted one and must be written back.
		/// </summary>
		private static readonly LicenseDataEqualityComparer _licenseDataEqualityComparer = new LicenseDataEqualityComparer();
		private readonly IWorkScope _workScope;
		private readonly ILicenseBackend _licenseBackend;
		private readonly ILicenseLogger _licenseLogger;
		private readonly ISystemInformation _systemInformation;
		private readonly INodeConfig _nodeConfig;
		private readonly IUserContext _rootUserContext;
		private readonly IBackgroundWorkManager _backgroundWorkManager;
		private readonly Func<IAccessTypePusher> _accessTypePusherProvider;
		private readonly Func<IDataCollectionSender> _dataCollectionSenderProvider;
		private readonly ILicenseServiceMqMessageMonitor _licenseServiceMqMessageMonitor;
		private readonly IPrivileges _privileges;
		private readonly ILicenseVaultItemCache _licenseVaultItemCache;
		private readonly IQSLog _systemLog;
		/// <summary>
		/// Serializes the lock-holding sections of Add, Update, Delete and Refresh inside this
		/// instance, so a one-license-per-level check and the database write that follows it are
		/// not interleaved with another of these writes.
		/// </summary>
		private readonly object _modifyDbEntitiesLock = new object();

		public LicenseVault(
			IWorkScope workScope,
			ILicenseBackend licenseBackend,
			ILicenseVaultItemCache licenseVaultItemCache,
			IPrivileges privileges,
			IChangeMonitor changeMonitor,
			ISystemInformation systemInformation,
			INodeConfig nodeConfig,
			IUserContext rootUserContext,
			IBackgroundWorkManager backgroundWorkManager,
			Func<IAccessTypePusher> accessTypePusherProvider,
			Func<IDataCollectionSender> dataCollectionSenderProvider,
			ILicenseServiceMqMessageMonitor licenseServiceMqMessageMonitor,
			ILicenseLogger licenseLogger,
			IQSLogManager logManager)
		{
			_workScope = workScope;
			_licenseBackend = licenseBackend;
			_licenseVaultItemCache = licenseVaultItemCache;
			_licenseLogger = licenseLogger;
			_systemInformation = systemInformation;
			_nodeConfig = nodeConfig;
			_rootUserContext = rootUserContext;
			_backgroundWorkManager = backgroundWorkManager;
			_accessTypePusherProvider = accessTypePusherProvider;
			_dataCollectionSenderProvider = dataCollectionSenderProvider;
			_licenseServiceMqMessageMonitor = licenseServiceMqMessageMonitor;
			_privileges = privileges;
			_systemLog = logManager.GetLogger(Facility.Repository, GetType());
			// Only License changes are subscribed; the handler also filters by type and ignores
			// changes originating on this node.
			changeMonitor.RegisterEntityChangedEventHandler(new[] {typeof(License)},ChangeMonitor_EntityChanged);
		}

		/// <summary>
		/// Discards the error flag, so a null result here can mean no license for the level, a
		/// license hidden by the security filter, or a swallowed failure.
		/// </summary>
		public ILicenseContainer GetCurrentLicense(LicenseProductLevel productLevel, IUserContext userContext,bool appendPrivileges = false)
		{
			bool errorOccured;
			return GetCurrentLicense(productLevel, userContext, out errorOccured, appendPrivileges);   
		}

		/// <summary>
		/// Same as above but bypasses the security filter, so null means no license or a swallowed
		/// failure.
		/// </summary>
		public ILicenseContainer GetCurrentLicenseWithoutSecurity(LicenseProductLevel productLevel, IUserContext userContext, bool appendPrivileges = false)
		{
			bool errorOccured;
			return GetCurrentLicenseWithoutSecurity(productLevel, userContext, out errorOccured, appendPrivileges);   
		}

		public ILicenseContainer GetCurrentLicense(LicenseProductLevel productLevel, IUserContext userContext, out bool errorOccured, bool appendPrivileges = false)
		{
			return GetCurrentLicenseInternal(productLevel, userContext, false, out errorOccured, appendPrivileges);
		}

		private ILicenseContainer GetCurrentLicenseWithoutSecurity(LicenseProductLevel productLevel, IUserContext userContext, out bool errorOccured, bool appendPrivileges = false)
		{
			return GetCurrentLicenseInternal(productLevel, userContext, true, out errorOccured, appendPrivileges);
		}

		/// <summary>
		/// Cache first, then database: the first database license whose backend-fetched
		/// ProductLevels contains productLevel is returned. Any exception is logged, reported
		/// through errorOccured, and turned into a null result.
		/// </summary>
		private ILicenseContainer GetCurrentLicenseInternal(LicenseProductLevel productLevel, IUserContext userContext, bool withoutSecurity, out bool errorOccured, bool appendPrivileges = false)
		{
			var error = false;
			var retVal = _workScope.Work<Lazy<IModelRepository<License>>, Lazy<ISecurityFilter>, ILicenseContainer>((licenseRepository, securityFilter) =>
			{
				try
				{
					//first look in cache
					ILicenseVaultItem cachedValue;
					if (_licenseVaultItemCache.TryGet(productLevel, out cachedValue))
					{
						// A cache hit that the filter rejects returns null at once; the database
						// is not consulted. The Lazy filter is only resolved on a cache hit with
						// security on.
						return (withoutSecurity || securityFilter.Value.FilterSingle(cachedValue.LicenseEntity, appendPrivileges) != null)
							? cachedValue 
							: null;
					}

					//otherwise look in DB
					foreach (var license in licenseRepository.Value.GetAll(appendPrivileges: appendPrivileges).ToList())
					{
						// Every license up to the first match goes through the backend, so the
						// cost grows with the number of stored licenses.
						var licenseVaultItem = _licenseBackend.Fetch(license);
						if (licenseVaultItem.ProductLevels.Contains(productLevel))
						{
							return licenseVaultItem;
						}
					}
				}
				catch (Exception e)
				{
					_systemLog.Warn("Failed to GetCurrentLicense", e);
					error = true;
				}
				return null;
			}, userContext);
			errorOccured = error;
			return retVal;
		}

		/// <summary>
		/// On a cache hit the item must pass the security filter or a SecurityException is thrown;
		/// on a miss the entity is loaded by id from the repository and passed through the backend
		/// without calling the filter here.
		/// </summary>
		public ILicenseContainer Get(Guid id, IUserContext userContext,bool appendPrivileges = false)
		{
			return _workScope.Work<Lazy<IModelRepository<License>>, ISecurityFilter, ILicenseContainer>((licenseRepository, securityFilter) =>
			{
				ILicenseVaultItem vaultItem;
				if (_licenseVaultItemCache.TryGet(id, out vaultItem))
				{
					if (securityFilter.FilterSingle(vaultItem.LicenseEntity, appendPrivileges) == null)
					{
						throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
					}

					return vaultItem;
				}

				var license = licenseRepository.Value.Get(id, appendPrivileges);
				return _licenseBackend.Fetch(license);
			}, userContext);
		}

		public List<ILicenseContainer> GetAllBySelection(Guid id, System.Linq.Expressions.Expression expression, IUserContext userContext)
		{
			return _workScope.Work<IModelRepository<License>, ISecurityFilter, List<ILicenseContainer>>((licenseRepository, securityFilter) =>
			{
				var selectedLicenses = licenseRepository.GetAllBySelection(id, expression).ToList();
				// The cache/database merge runs first and the read check is applied afterwards,
				// item by item.
				return GetSelectedLicenses(selectedLicenses, forceFetch: false).Where(x => securityFilter.AllowRead(x.LicenseEntity)).ToList();
			}, userContext);
		}

		/// <summary>
		/// Example: selected IDs {A,B}, cache holds {A,C}. Then uncached is {B}, result starts as
		/// {A,C}, B is fetched and appended giving {A,C,B}, and the final filter keeps {A,B}. With
		/// forceFetch the cache is ignored and every selected license is fetched from the backend.
		/// </summary>
		private List<ILicenseContainer> GetSelectedLicenses(List<License> selectedLicenses, bool forceFetch)
		{
			var cachedItems = forceFetch ? new List<ILicenseVaultItem>() : _licenseVaultItemCache.GetAll();
			var uncachedItems = selectedLicenses.Where(x =>!cachedItems.Select(c => c.LicenseEntity.ID).Contains(x.ID)).ToList();
			var result = new List<ILicenseContainer>(cachedItems);
			foreach (var uncachedItem in uncachedItems)
			{
				var itemFromDb = _licenseBackend.Fetch(uncachedItem, forceFetch);
				result.Add(itemFromDb);
			}
			return result.Where(x => selectedLicenses.Select(y => y.ID).Contains(x.LicenseEntity.ID)).ToList();
		}

		public ILicenseContainer Add(License license, IUserContext userContext, IEnumerable<LicenseProductLevel> licenseProductLevels, string control, bool checkControl, bool appendPrivileges = false)
		{
			// Service accounts are refused before any rights check or backend call.
			if(userContext.IsServiceAccount())
			{
				throw new SecurityException(() => QRS.repository_core_licensing_licensevault_service_account_prohibited);
			}

			_workScope.Work<ISecurityFilter>(securityFilter =>
			{
				if (!securityFilter.AllowAdd(license))
				{
					throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
				}
			}, userContext);

			license.Identify();
			// The backend call runs before the lock and the uniqueness check, because the check
			// needs the ProductLevels it produces.
			var licenseVaultItem = _licenseBackend.AddOrUpdate(license, control, checkControl, licenseProductLevels, true);

			lock (_modifyDbEntitiesLock)
			{
				// Elevation plus the without-security lookup let the uniqueness check see every
				// license, not only those the caller may read.
				using (_privileges.ElevatePrivileges())
				{
					// Add fails if any of the new item's levels already has a license. It also
					// fails when the lookup reports an error, because
					// ExistingLicensesByProductLevelsWithoutSecurity throws in that case.
					if (ExistingLicensesByProductLevelsWithoutSecurity(licenseVaultItem.ProductLevels, userContext).Any())
					{
						throw new LicenseException(() => QRS.repository_core_licensing_licensevault_only_one_license);
					}

					//insert in db
					_workScope.Work<IModelRepository<License>, IRootAdminSetup,IAnalyzerTimeAccessTypeUtil, ITransactionUtility>((licenseRepository, rootAdminSetup
						,analyzerTimeAccessTypeUtil, transactionUtil) =>
					{
						// Root admin creation and the insert share one transaction, so neither is
						// committed without the other.
						transactionUtil.RunInTransaction(() =>
						{
							//make sure RootAdmin is present, as this must be done before we add the license
							rootAdminSetup.CreateRootAdmin();

							licenseRepository.Add(licenseVaultItem.LicenseEntity, appendPrivileges);
						});

						//Copy modified date info
						var addedLicense = licenseRepository.Get(licenseVaultItem.LicenseEntity.ID);
						licenseVaultItem.LicenseEntity.CreatedDate = addedLicense.CreatedDate;
						licenseVaultItem.LicenseEntity.ModifiedByUserName = addedLicense.ModifiedByUserName;
						licenseVaultItem.LicenseEntity.ModifiedDate = addedLicense.ModifiedDate;

						//add to cache
						_licenseVaultItemCache.AddOrUpdate(licenseVaultItem);
						analyzerTimeAccessTypeUtil.AddOrUpdateAnalyzerTimeAccessType(licenseVaultItem);
					}, userContext);
				}
			}
			// Background work is registered after the lock is released and only after the write
			// succeeded.
			if (license.IsSignedKeyLicense())
			{
				RunAccessTypePusher();
			}

			if (licenseVaultItem.ProductLevels.Contains(LicenseProductLevel.GARVORA))
			{
				RunDataCollectionSender();
			}
			_licenseLogger.LogAddLicense(userContext, licenseVaultItem);

			return licenseVaultItem;
		}

		/// <summary>
		/// Rights and conflict checks run first, then the backend update, the uniqueness check and
		/// the transactional write. If any step in the try block fails, the previous license is put
		/// back into the cache before rethrowing.
		/// </summary>
		public ILicenseContainer Update(
				ILicenseContainer currentLicense,
				License newLicense,
				IUserContext userContext,
				IEnumerable<LicenseProductLevel> licenseProductLevels,
				string control,
				bool checkControl,
				bool appendPrivileges = false)
		{
			ILicenseVaultItem licenseVaultItem = null;

			_workScope.Work<IModelRepository<License>, ISecurityFilter>((licenseRepository, securityFilter) =>
			{
				if (!securityFilter.AllowUpdate(newLicense, currentLicense.LicenseEntity))
				{
					throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
				}

				// Runs in the caller's scope, before any backend or database change.
				licenseRepository.CheckConflicts(currentLicense.LicenseEntity,newLicense);
			}, userContext);

			// Replacing a signed key with a LEF license is refused outright; the opposite
			// direction is allowed and tracked by newUpdatedKeyLicense.
			if (newLicense.IsLefLicense() && currentLicense.IsSignedKeyLicense)
			{
				throw new LicenseException(() => QRS.repository_core_licensing_licensevault_upgrade_key_to_lef_error);
			}

			var isNewLicense = false;
			var newUpdatedKeyLicense = newLicense.IsSignedKeyLicense() && currentLicense.IsLefLicense;

			try
			{
				licenseVaultItem = _licenseBackend.AddOrUpdate(newLicense, control, checkControl, licenseProductLevels, true);

				lock (_modifyDbEntitiesLock)
				{
					using (_privileges.ElevatePrivileges())
					{
						//only allow one license per productlevel
						if (ExistingLicensesByProductLevelsWithoutSecurity(licenseVaultItem.ProductLevels, userContext).Any(existingLicense => existingLicense.LicenseEntity.ID != newLicense.ID))
						{
							throw new LicenseException(() => QRS.repository_core_licensing_licensevault_only_one_license);
						}

						//insert in db
						_workScope.Work<IModelRepository<License>, Lazy<IAccessTypeServiceAssigner>,IAnalyzerTimeAccessTypeUtil, ITransactionUtility,IPrivileges>((licenseRepository, accessTypeServiceAssigner
							,analyzerTimeAccessTypeUtil,transactionUtil, privileges) =>
						{
							transactionUtil.RunInTransaction(() =>
							{
								licenseRepository.Update(licenseVaultItem.LicenseEntity, appendPrivileges);
								// A changed serial marks a different license rather than an edit
								// of the same one; the flag is read after the write to decide on
								// background work.
								isNewLicense = licenseVaultItem.LicenseEntity.Serial != currentLicense.LicenseEntity.Serial;

								// Replacing one signed key with another key of a different serial
								// stops the MQ monitor and resets all access types to None inside
								// the same transaction.
								if (isNewLicense && newLicense.IsSignedKeyLicense() && currentLicense.IsSignedKeyLicense)
								{
									_licenseServiceMqMessageMonitor.Stop();
									using (privileges.ElevatePrivileges())
									{
										accessTypeServiceAssigner.Value.UpdateAllAccessTypes(AccessTypeAssignmentService.None);
									}
								}
							});

							//Copy modified date info
							var updatedLicense = licenseRepository.Get(licenseVaultItem.LicenseEntity.ID);
							licenseVaultItem.LicenseEntity.CreatedDate = updatedLicense.CreatedDate;
							licenseVaultItem.LicenseEntity.ModifiedByUserName = updatedLicense.ModifiedByUserName;
							licenseVaultItem.LicenseEntity.ModifiedDate = updatedLicense.ModifiedDate;

							//add to cache
							_licenseVaultItemCache.AddOrUpdate(licenseVaultItem);
							analyzerTimeAccessTypeUtil.AddOrUpdateAnalyzerTimeAccessType(licenseVaultItem);
						},userContext);
					}
				}
			}
			catch (Exception e) 
			{
				// Recovery: the cache entry for the old ID is replaced by the previous license. A
				// signed key is rebuilt through the backend with an empty control and no control
				// check; any other license is cast to LicenseVaultItem and re-cached as is.
				_systemLog.Warn("Unexpected exception encountered when updating license", e);
				_licenseVaultItemCache.Delete(currentLicense.LicenseEntity.ID);
				var currentLicenseVaultItem =(currentLicense.IsSignedKeyLicense) ? _licenseBackend.AddOrUpdate(currentLicense.LicenseEntity, string.Empty, false,new List<LicenseProductLevel>(),false) : (LicenseVaultItem) currentLicense;
				_licenseVaultItemCache.AddOrUpdate(currentLicenseVaultItem);
				throw;
			}

			// Pushes access types when a LEF license became a signed key or when the serial
			// changed.
			if (newUpdatedKeyLicense || isNewLicense)
			{
				RunAccessTypePusher();
			}

			if (isNewLicense)
			{
				// The data collection sender only starts for a different license that includes
				// GARVORA, not for an edit of the same serial.
				if (licenseVaultItem.ProductLevels.Contains(LicenseProductLevel.GARVORA))
				{
					RunDataCollectionSender();
				}
			}
	
			_licenseLogger.LogUpdateLicense(userContext, currentLicense, licenseVaultItem);

			return licenseVaultItem;
		}

		public void Delete(ILicenseContainer licenseContainer, IUserContext userContext)
		{
			// Outside license test mode a signed key license cannot be deleted and the caller gets
			// 403.
			if (!_nodeConfig.IsLicenseTestMode.Value && licenseContainer.IsSignedKeyLicense)
			{
				throw new LicenseException(() => QRS.repository_core_licensing_licensevault_deletion_forbidden)
					  {
						  StatusCode = HttpStatusCode.Forbidden
					  };
			}

			lock (_modifyDbEntitiesLock)
			{
				_workScope.Work<IModelRepository<License>, Lazy<IAccessTypeServiceAssigner>,ITransactionUtility>((licenseRepository, accessTypeServiceAssigner, transactionUtility) =>
					{
						transactionUtility.RunInTransaction(() =>
						{
							// Deleting a signed key also stops the MQ monitor and clears access
							// type assignments, in the same transaction as the row delete.
							licenseRepository.Delete(licenseContainer.LicenseEntity.ID);
							if (licenseContainer.IsSignedKeyLicense)
							{
								_licenseServiceMqMessageMonitor.Stop();
								accessTypeServiceAssigner.Value.UpdateAllAccessTypes(AccessTypeAssignmentService.None);
							}

							// The cache eviction runs inside the transaction callback, before the
							// transaction has committed.
							_licenseVaultItemCache.Delete(licenseContainer.LicenseEntity.ID);
						});
					}, userContext);
			}

			_licenseLogger.LogDeleteLicense(userContext, licenseContainer);
		}

		/// <summary>
		/// Rebuilds the cache from the database under the shared lock; the handler calls it after a
		/// flush with the root context.
		/// </summary>
		public void Refresh(IUserContext userContext)
		{
			_workScope.Work<IModelRepository<License>, IAnalyzerTimeAccessTypeUtil,ITransactionUtility>((licenseRepository,analyzerTimeAccessTypeUtil, transactionUtil) =>
			{
				lock (_modifyDbEntitiesLock)
				{
					//get the persisted licenses
					var persistedLicenses =  licenseRepository.GetAll().ToList();

						//fetch data for the persisted items, e.g. creating items
						var refreshedItems =
							persistedLicenses.Select(
								license => new Tuple<ILicenseVaultItem, License>(_licenseBackend.Fetch(license.GetFullCopy(), true), license)).ToList();

						// Each backend fetch is forced and given a full copy, so the untouched
						// persisted instance remains available for the equality comparison below.
						var itemsWithUpdatedEntity = new List<Tuple<ILicenseVaultItem, Guid>>();

						// Unchanged items go straight into the cache. Changed ones are written
						// back and cached later, after their audit fields are read back. Cached
						// items whose ID is no longer persisted are deleted in the same
						// transaction.
						transactionUtil.RunInTransaction(() =>
						{
							//update cache and perform persisted updates
							foreach (var refreshedItem in refreshedItems)
							{
								//check whether we have to do a persisted update, we just add to cache otherwise
								if (!_licenseDataEqualityComparer.Equals(refreshedItem.Item1.LicenseEntity, refreshedItem.Item2))
								{
									// Only the ID is kept here; the audit fields are read after
									// the transaction ends.
									var updatedLicense = licenseRepository.Update(refreshedItem.Item1.LicenseEntity);
									itemsWithUpdatedEntity.Add(Tuple.Create(refreshedItem.Item1, updatedLicense.ID));
								}
								else
								{
									_licenseVaultItemCache.AddOrUpdate(refreshedItem.Item1);
								}
							}

							//delete cached items that was deleted
							_licenseVaultItemCache.DeleteMany(
								_licenseVaultItemCache
									.GetAll()
									.Where(cachedItem => !persistedLicenses.Select(persistedLicense => persistedLicense.ID).Contains(cachedItem.LicenseEntity.ID))
									.Select(cachedItem => cachedItem.LicenseEntity.ID)
									.ToList());
						});

						//Copy modified date info (done separately as we cannot get when transaction commits)
						foreach (var item in itemsWithUpdatedEntity)
						{
							// Reads the committed row so the cached item gets the final created
							// and modified values.
							var updatedLicense = licenseRepository.Get(item.Item2);
							item.Item1.UpdateCreateAndModifyProperties(updatedLicense);
							_licenseVaultItemCache.AddOrUpdate(item.Item1);
						}

						// Called after transaction commit
						foreach (var vaultItem in refreshedItems)
						{
							// Runs for every refreshed item, changed or not, after the transaction
							// has ended.
							analyzerTimeAccessTypeUtil.AddOrUpdateAnalyzerTimeAccessType(vaultItem.Item1);
						}
				}
			}, userContext);
		}

		/// <summary>
		/// Returns the Key of the first license whose Key is non-empty, or null when none has one.
		/// </summary>
		public string GetKey(IUserContext userContext)
		{
			return _workScope.Work<IModelRepository<License>, string>(licenseRepository =>
				licenseRepository.GetAll(license => !string.IsNullOrEmpty(license.Key)).FirstOrDefault()?.Key,
				userContext);
		}

		/// <summary>
		/// errorOccured is overwritten by each lookup, so after the loop it holds the flag of the
		/// last level only. With an empty productLevels it keeps its initial true and the method
		/// throws.
		/// </summary>
		private List<ILicenseContainer> ExistingLicensesByProductLevelsWithoutSecurity(IEnumerable<LicenseProductLevel> productLevels, IUserContext userContext)
		{
			var errorOccured = true;
			var licenseContainers = productLevels
				.Select(level => GetCurrentLicenseInternal(level,userContext,true,out errorOccured))
				.Where(license => license != null)
				.ToList();

			if (errorOccured)
			{
				throw new LicenseException(() => QRS.repository_core_repository_licenserepository_service_unavailable);
			}

			return licenseContainers;
		}

		/// <summary>
		/// Keeps this node's cache consistent with licenses changed elsewhere.
		/// </summary>
		private void ChangeMonitor_EntityChanged(object sender, EntityChangedEventArgs e)
		{
			if (e.ChangeInfo.EntityType != typeof(License))
			{
				return;
			}

			var currentNode = _systemInformation.LocalNode;

			if (currentNode == null)
			{
				return;
			}

			// Changes made on this node are skipped, since Add, Update and Delete already updated
			// the cache here.
			if (e.ChangeInfo.OriginatorNodeID == currentNode.ID)
			{
				return;
			}

			// The flush forces Refresh to rebuild every cached item from the database; elevation
			// and the root context let it read all licenses.
			try
			{
				//clean cache so that we get all the data from the db
				_licenseVaultItemCache.Flush();
				using (_privileges.ElevatePrivileges())
				{
					Refresh(_rootUserContext);
				}
			}
			catch (Exception exception)
			{
				// Every exception is swallowed here; only those other than LicenseException and
				// LicenseClientException are logged.
				if (exception.IsNot<LicenseException>() && exception.IsNot<LicenseClientException>()) //license client exceptions are already logged when thrown
				{
					_systemLog.Error(Format.AsInvariant($"Unexpected error trying to refresh the license ID={e.ChangeInfo.EntityID} that was changed on another node ID={e.ChangeInfo.OriginatorNodeID}"), exception);
				}
			}
		}

		/// <summary>
		/// Registers the pusher as periodic background work that starts immediately and repeats at
		/// the configured retry interval.
		/// </summary>
		private void RunAccessTypePusher()
		{
			_backgroundWorkManager.Register(_accessTypePusherProvider.Invoke(),
				BackgroundWorkSchedule.Periodic(TimeSpan.Zero, _nodeConfig.AppConfig.LicenseServiceSyncAccessTypePusherRetryInterval.Value),
				BackgroundWorkPriority.Background);
		}

		/// <summary>
		/// Registers the sender as periodic background work that starts immediately and repeats at
		/// the configured sender interval.
		/// </summary>
		private void RunDataCollectionSender()
		{
			_backgroundWorkManager.Register(_dataCollectionSenderProvider.Invoke(),
				BackgroundWorkSchedule.Periodic(TimeSpan.Zero, _nodeConfig.AppConfig.DataCollectionSenderInterval.Value),
				BackgroundWorkPriority.Background);
		}
	}
}
