/*
 * Manages license login access types and keeps their derived counters (assigned, used, remaining)
 * in line with the token allocation and the usage records stored in the repository. Every read
 * recomputes these counters through DoComputeNotMapped. Adds and increases are checked against the
 * current Professional license, and each change is written to both the license debug log and the
 * security audit log. An update that lowers the allocation unassigns the oldest usages. A delete
 * first regroups usage activity times per token and pads a partly used token with copies of a
 * usage, in a separate transaction, before the base delete runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;

using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Licensing;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Localization;


namespace Repository.Core.Repository
{
	public class LoginAccessTypeRepository : ModelRepository<LicenseLoginAccessType>, ILoginAccessTypeRepository
	{
	    private readonly ILicenseInfo _licenseInfo;
	    private readonly ILicenseVault _licenseVault;
	    private readonly ILogMaster _logMaster;
	    private readonly IUserContext _userContext;

	    public LoginAccessTypeRepository(ITypeResolver typeResolver, ITransactionRepository repository, ISecurityFilter securityFilter, ICollector<LicenseLoginAccessType> collector, IQSLogManager logManager, IRepositoryFactoryFacade repositoryFactory, IAssociatedRulesUtil associatedRulesUtil, ILicenseInfo licenseInfo, IExpressionBuilder expressionBuilder, IUserContext userContext, IPrivileges privileges, ITransactionUtility transactionUtility, INodeConfig nodeConfig, ILicenseVault licenseVault, IEntityValidator<LicenseLoginAccessType> validator, ILogMaster logMaster)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
	    {
	        _licenseInfo = licenseInfo;
	        _licenseVault = licenseVault;
	        _logMaster = logMaster;
	        _userContext = userContext;
	    }

	    protected override LicenseLoginAccessType PostGet(LicenseLoginAccessType item)
		{
			// Single reads get the same derived counters as bulk reads, computed without removing
			// any usages.
			this.ComputeNotMapped(item);
			return item;
		}

		/// <summary>
		/// A plain pass-through to the base ExecuteInnerGetAll. The attribute keeps the JIT from
		/// inlining it, so it stays its own call frame.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private IEnumerable<LicenseLoginAccessType> CallBaseExecuteInnerGetAll(
			Expression expression,
			bool appendPrivileges,
			long privilegesFilter,
			bool setVirtualProperties,
			Func<IQueryable<LicenseLoginAccessType>, IQueryable<LicenseLoginAccessType>> queryModifier,
			params Expression<Func<LicenseLoginAccessType, object>>[] forceLoadReferenceProperties)
		{
			return base.ExecuteInnerGetAll(
				expression,
				appendPrivileges,
				privilegesFilter,
				setVirtualProperties,
				queryModifier,
				forceLoadReferenceProperties);
		}

		protected override IEnumerable<LicenseLoginAccessType> ExecuteInnerGetAll(
			Expression expression,
			bool appendPrivileges,
			long privilegesFilter,
			bool setVirtualProperties,
			Func<IQueryable<LicenseLoginAccessType>, IQueryable<LicenseLoginAccessType>> queryModifier = null,
			params Expression<Func<LicenseLoginAccessType, object>>[] forceLoadReferenceProperties)
		{
			// The result is materialised with ToArray so the counters are set once on the very
			// objects returned. A lazy sequence would query again on each enumeration and lose the
			// computed values.
			var accessTypes = this.CallBaseExecuteInnerGetAll(
				expression,
				appendPrivileges,
				privilegesFilter,
				setVirtualProperties,
				queryModifier,
				forceLoadReferenceProperties).ToArray();
			ComputeNotMapped(accessTypes);
			return accessTypes;
		}

		protected override bool PreAddMany(ref List<LicenseLoginAccessType> items)
		{
			foreach (var item in items)
			{
				// The counters are computed first because the license check below reads
				// AssignedAccessTypes, which is derived from AssignedTokens and not taken from the
				// caller.
				ComputeNotMapped(item);
				// The full requested count is checked for a new item. The first item that fails
				// throws, and the items before it in the loop have already been logged.
				if (!
					this._licenseInfo.CanAddLoginAccessType(
						this._licenseVault.GetCurrentLicense(LicenseProductLevel.Professional, this._userContext),
						item.AssignedAccessTypes))
				{
					throw new ValidationFailedException(
						new[]
							{
								new BrokenRule(
									item, () => QRS.repository_core_repository_loginaccesstyperepository_cannot_add_login_access)
							});
				}

				this.LogManager.LogLicenseData(
					this.GetType(),
					QSLogLevel.Debug,
					new LicenseLogData(
						item.ID,
						AccessTypeEnum.UserAccessType,
						LicenseLogData.OperationType.Add,
						null,
						this.UserContext.ProxySession),
					string.Format(
					CultureInfo.InvariantCulture,
						"Name: \"{0}\", Count: {1}, Added by: {2}",
						item.Name,
						item.AssignedAccessTypes,
						this.UserContext.CurrentRealUser().UserName()));

			    this._logMaster.AddAuditSecurityLogging(
			        this.LogManager,
			        this.GetType(),
			        this._userContext,
			        SecurityClass.Licensing,
			        string.Empty,
			        "0",
			        null,
			        "/qrs/loginaccessadd",
			        UseCase.LoginAccessAdd,
			        0,
			        "Success",
			        string.Format(
			            CultureInfo.InvariantCulture,
			            "Login access for license with Name: '{0}', Count: '{1}', Added by: '{2}', OperationType: '{3}'",
			            item.Name,
			            item.AssignedAccessTypes,
			            this._userContext.CurrentRealUser().UserName(),
			            "Add"));
			}

			// Returning true lets the base add go ahead with the list unchanged.
			return true;
		}

		protected override IEnumerable<LicenseLoginAccessType> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<LicenseLoginAccessType>> itemPairs)
		{
			foreach (var itemPair in itemPairs)
			{
				var item = itemPair.Item;
				var persisted = itemPair.PersistedItem;
				// The incoming item is computed with usage cleanup, so lowering its tokens below
				// the current usage unassigns usages. The persisted item is only computed, to give
				// the old count for comparison.
				this.DoComputeNotMapped(item, true);
				this.ComputeNotMapped(persisted);

				// Only the increase is checked against the license. For example, going from 10 to
				// 15 asks whether 5 more can be added, and a decrease or an unchanged count skips
				// the check.
				if (item.AssignedAccessTypes > persisted.AssignedAccessTypes)
				{
					if (!this._licenseInfo.CanAddLoginAccessType(
						this._licenseVault.GetCurrentLicense(LicenseProductLevel.Professional, this._userContext),
						item.AssignedAccessTypes - persisted.AssignedAccessTypes))
					{
						throw new ValidationFailedException(
							new[]
						{
							new BrokenRule(
								item, () => QRS.repository_core_repository_loginaccesstyperepository_cannot_increase_login_access)
						});
					}
				}

				this.LogManager.LogLicenseData(
					this.GetType(),
					QSLogLevel.Debug,
					new LicenseLogData(
						item.ID,
						AccessTypeEnum.UserAccessType,
						LicenseLogData.OperationType.Update,
						null,
						this.UserContext.ProxySession),
					string.Format(
					CultureInfo.InvariantCulture,
						"Name: \"{0}\", Count: {1}, Updated by: {2}",
						item.Name,
						item.AssignedAccessTypes,
						this.UserContext.CurrentRealUser().UserName()));

			    this._logMaster.AddAuditSecurityLogging(
			        this.LogManager,
			        this.GetType(),
			        this._userContext,
			        SecurityClass.Licensing,
			        string.Empty,
			        "0",
			        null,
			        "/qrs/loginaccessupdate",
			        UseCase.LoginAccessUpdate,
			        0,
			        "Success",
			        string.Format(
			            CultureInfo.InvariantCulture,
			            "Login access for license with Name: '{0}', Count: '{1}',  Updated by: '{2}', OperationType: '{3}'",
			            item.Name,
			            item.AssignedAccessTypes,
			            this._userContext.CurrentRealUser().UserName(),
			            "Update"));
			}

			return base.ExecuteUpdateMany(itemPairs);
		}
        /// <summary>
        /// Derives the access count by dividing AssignedTokens by LoginAccessCost and truncating,
        /// and counts the stored usages that point to this type. Used is capped at the assigned
        /// count. For example, with 5 assigned and 8 used, Used becomes 5 and Remaining 0. With
        /// cleanUsages set, the 3 surplus usages are also detached.
        /// </summary>
        private void DoComputeNotMapped(LicenseLoginAccessType item, bool cleanUsages)
		{
			var assignedAccessTypes =
				(int)(item.AssignedTokens / LicenseInfo.LoginAccessCost);
			// The used count comes from a repository query and not from the loaded
			// LicenseLoginAccessUsages collection. The surplus is then removed from that
			// collection.
			var usedAccessTypes = this.Repository.GetCount<LicenseLoginAccessUsage>(l => l.LoginAccessType != null && l.LoginAccessType.ID == item.ID);

			if (usedAccessTypes > assignedAccessTypes && cleanUsages)
			{
				IList<LicenseLoginAccessUsage> usages = new List<LicenseLoginAccessUsage>();
				item.LicenseLoginAccessUsages.ForEach(usage => { usages.Add(usage); });
				var numDeassignments = usedAccessTypes - assignedAccessTypes; // how many should we deassign

				// Sorting in descending order and then reversing gives ascending LatestActivity,
				// so the least recently active usages are unassigned first.
				var oldestFirst =
					usages.OrderByDescending(x => x.LatestActivity).Reverse().ToList();

				var repository = this.RepositoryFactory.GetModelRepository<LicenseLoginAccessUsage>();

				for (var i = 0; i < numDeassignments; i++)
				{
					var mutable = oldestFirst[i].ToMutable();
					// Clearing LoginAccessType detaches the usage from this access type but keeps
					// the usage record. The update is issued on a mutable copy.
					mutable.LoginAccessType = null;
					repository.Update(mutable, false);
				}
			}

			var actual = Math.Min(assignedAccessTypes, usedAccessTypes);
			item.AssignedAccessTypes = assignedAccessTypes;
			item.UsedAccessTypes = actual;
			item.RemainingAccessTypes = assignedAccessTypes - actual;
		}

		private void ComputeNotMapped(params LicenseLoginAccessType[] items)
		{
			// Computes every given item without cleaning usages. This is the read-only path used
			// by gets, adds and the persisted side of updates.
			items.ToList().ForEach(x => DoComputeNotMapped(x, false));
		}

		protected override void ExecuteDeleteMany(IEnumerable<LicenseLoginAccessType> items)
		{
			// Each item is turned into a mutable copy before its usages are adjusted and it is
			// logged. The base delete still receives the original items.
			foreach (var item in items.Select(item => item.ToMutable()))
			{
				if (item != null)
				{
					this.ModifyLoginAccessesBeforeDelete(item);

					this.LogManager.LogLicenseData(
						this.GetType(),
						QSLogLevel.Debug,
						new LicenseLogData(
							item.ID,
							AccessTypeEnum.UserAccessType,
							LicenseLogData.OperationType.Delete,
							null,
							this.UserContext.ProxySession),
						string.Format(
						CultureInfo.InvariantCulture,
							"Name: \"{0}\", Count: {1}, Deleted by: {2}",
							item.Name,
							item.AssignedAccessTypes,
							this.UserContext.CurrentRealUser().UserName()));


				    this._logMaster.AddAuditSecurityLogging(
				        this.LogManager,
				        this.GetType(),
				        this._userContext,
				        SecurityClass.Licensing,
				        string.Empty,
				        "0",
				        null,
				        "/qrs/loginaccessdelete",
				        UseCase.LoginAccessDelete,
				        0,
				        "Success",
				        string.Format(
				            CultureInfo.InvariantCulture,
				            "Login access for license with Name: '{0}', Count: '{1}',  Deleted by: '{2}', OperationType: '{3}'",
				            item.Name,
				            item.AssignedAccessTypes,
				            this._userContext.CurrentRealUser().UserName(),
				            "Delete"));
				}
			}

			base.ExecuteDeleteMany(items);
		}

		private void ModifyLoginAccessesBeforeDelete(LicenseLoginAccessType item)
		{
			// An item with no usages is skipped. This also keeps Max below from being called on an
			// empty sequence, which would throw.
			if (item.LicenseLoginAccessUsages.Count == 0)
			{
				return;
			}

			// The usage changes and the item update run in their own transaction, separate from
			// the transaction of the delete that follows.
			this.TransactionUtility.RunInSeparateTransaction(
				() =>
				{
					var licenseLoginAccessUsageFactory =
						this.RepositoryFactory.GetModelRepository<LicenseLoginAccessUsage>();

					var latestActivityForAll = item.LicenseLoginAccessUsages.Max(x => x.LatestActivity);

					SetLatestActivityWithinTokensLoginAccess(item, latestActivityForAll, licenseLoginAccessUsageFactory);

					UseLoginAccessForPartlyUsedToken(item, latestActivityForAll, licenseLoginAccessUsageFactory);

					// The updated counters and the appended usages are saved before the base
					// delete removes the item.
					this.Update(item);
				});
		}

		/// <summary>
		/// Orders usages newest first and splits them into groups of loginAccessPerToken. Each
		/// group's first usage keeps its time, and the others take that time. For example, with 3
		/// per token, times t5,t4,t3,t2,t1 become t5,t5,t5,t2,t2, so all usages in one token share
		/// one activity time.
		/// </summary>
		private static void SetLatestActivityWithinTokensLoginAccess(LicenseLoginAccessType item, DateTime latestActivityForAll, IModelRepository<LicenseLoginAccessUsage> licenseLoginAccessUsageFactory)
		{
			DateTime? previousActivityTime = null;
			var loginAccessPerToken =
				(int)(1.0 / LicenseInfo.LoginAccessCost);
			var order = item.LicenseLoginAccessUsages.OrderByDescending(x => x.LatestActivity).ToList();
			for (int c = 0; c < order.Count; c++)
			{
				// A remainder of zero marks the start of a new group of loginAccessPerToken
				// usages.
				if (c % loginAccessPerToken == 0)
				{
					// this is the first use of the token
					previousActivityTime = order[c].LatestActivity;
				}
				else
				{
					order[c].LatestActivity = previousActivityTime ?? latestActivityForAll;
					licenseLoginAccessUsageFactory.Update(order[c], false);
				}
			}
		}

		/// <summary>
		/// Pads the last, partly used token up to a full token. For example, with 10 accesses per
		/// token and 23 usages, n is 3, so 7 usages are added and Used and Remaining each move by
		/// 7.
		/// </summary>
		private static void UseLoginAccessForPartlyUsedToken(LicenseLoginAccessType item, DateTime latestActivityForAll, IModelRepository<LicenseLoginAccessUsage> licenseLoginAccessUsageFactory)
		{
			var loginAccessPerToken =
				(int)(1.0 / LicenseInfo.LoginAccessCost);
			var n = item.LicenseLoginAccessUsages.Count % loginAccessPerToken;
			if (n > 0)
			{
				var neededAccessTypes = loginAccessPerToken - n;
				item.RemainingAccessTypes -= neededAccessTypes;
				item.UsedAccessTypes += neededAccessTypes;

				for (var i = 0; i < neededAccessTypes; i++)
				{
					// Each added usage copies user, access type, host, start time and node from
					// the first existing usage, and takes the overall latest activity time.
					var addedLicenseLoginAccessUsage =
						new LicenseLoginAccessUsage
						{
							User = item.LicenseLoginAccessUsages[0].User,
							LoginAccessType = item.LicenseLoginAccessUsages[0].LoginAccessType,
							HostName = item.LicenseLoginAccessUsages[0].HostName,
							LatestActivity = latestActivityForAll,
							UseStartTime = item.LicenseLoginAccessUsages[0].UseStartTime,
							ServerNodeConfigurationId =
														item.LicenseLoginAccessUsages[0]
															.ServerNodeConfigurationId
						};
					// The new usage is identified before it is added, and the entity returned by
					// Add is the one appended to the item's collection.
					licenseLoginAccessUsageFactory.Identify(addedLicenseLoginAccessUsage);
					addedLicenseLoginAccessUsage =
						licenseLoginAccessUsageFactory.Add(addedLicenseLoginAccessUsage, false);
					item.LicenseLoginAccessUsages.Add(addedLicenseLoginAccessUsage);
				}
			}
		}
	}
}
