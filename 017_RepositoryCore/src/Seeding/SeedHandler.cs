/*
 * Decides at startup whether the database needs seeding by comparing the stored seed-data and
 * product versions. It then runs the registered seeders with security disabled: priority-10
 * seeders together in one transaction, then system-rule initialization, then the rest one
 * transaction each in descending priority. When nothing changed, it only initializes rules and
 * verifies the file and archive connection seeders. Default apps and extension templates are
 * installed on background tasks, each with a child lifetime scope.
 */
namespace Repository.Core.Seeding
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Reflection;
	using System.Threading.Tasks;
	using Autofac;
	using Garvovex.Sense.ExtendedFramework.Extensions;
	using Garvovex.Sense.Common.Ioc;
	using Garvovex.Sense.Logging;
	using global::Repository.Core.Repository.Common;
	using global::Repository.Core.Security;
	using global::Repository.Core.Security.RulesEngine;
	using global::Repository.Core.Util;
	using global::Repository.Domain.Model;

	public class SeedHandler : ISeedHandler
	{
		private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;

		private readonly string _currentProductVersion;

		private readonly IEnumerable<ISeeder> _seeders;

		private readonly IRepositoryFactoryFacade _repositoryFactory;

		private readonly IPrivileges _privileges;

		private readonly ITransactionUtility _transactionUtility;

		private readonly IWorkScope _workScope;

		private readonly ILifetimeScope _scope;

		private readonly IQSLog _systemLog;

		public SeedHandler(
			IRepositoryFactoryFacade repositoryFactory,
			IPrivileges privileges,
			ITransactionUtility transactionUtility,
			IEnumerable<ISeeder> seeders,
			IWorkScope workScope,
			IQSLogManager logManager,
			ILifetimeScope scope,
			INodeConfig nodeConfig)
		{
			this._repositoryFactory = repositoryFactory;
			this._privileges = privileges;
			this._transactionUtility = transactionUtility;
			this._seeders = seeders;
			this._workScope = workScope;
			this._scope = scope;
			this._systemLog = logManager.GetLogger(Facility.MobileServer, _declaringType);
			this._currentProductVersion = nodeConfig.ComponentVersion.Value.ToString();
		}

		public void AddDefaultApplications()
		{
			// The scope must outlive this method because the installer runs on another thread. It
			// is handed to the installer as its completion callback and is disposed here only if
			// starting the work throws; at the latest it ends with this handler's scope (the
			// service stopping), which stops the installer's polling.
			var appInstallerScope = _scope.BeginLifetimeScope();
			_scope.Disposer.AddInstanceForDisposal(appInstallerScope);

			Task.Factory
				.StartNew(
					() => appInstallerScope.Resolve<Func<string, IAppInstaller>>()(_currentProductVersion)
						.InstallDefaultApplications(_currentProductVersion, appInstallerScope.Dispose))
				.Catch<Exception>(ex =>
				{
					_systemLog.Error("Failed to start adding default applications", ex);
					appInstallerScope.Dispose();
				})
				.FailOnFaulted();
		}

		/// <summary>
		/// Runs the extension installer through _workScope on a background task; failures are
		/// logged instead of reaching the caller, and the child scope is disposed in Finally.
		/// </summary>
		public void AddDefaultExtensionTemplates()
		{
			var extensionInstallerScope = _scope.BeginLifetimeScope();

			Task.Factory
				.StartNew(
					() => _workScope.Work<IExtensionInstaller>(extensionInstaller => extensionInstaller.InstallDefaultExtensionTemplates()))
				.Catch<Exception>(ex =>
				{
					_systemLog.Error("Failed to start adding default extension templates", ex);
				})
				.Finally(extensionInstallerScope.Dispose)
				.FailOnFaulted();
		}

		public void Initialize(
			ISystemRuleHandler systemRuleHandler,
			IRootAdminSetup rootAdminSetup,
			bool rootAdmin)
		{
			// Security stays disabled for the whole method, including the unchanged-version path
			// below.
			using (_privileges.DisableSecurity())
			{
				var versionInfo = new VersionInfo(this.GetOldSeedDataVersion(), this.GetOldProductVersion());

				// Not a new installation and neither kind of upgrade: startup still needs the
				// rules initialized and both connection paths verified, but no seeder runs.
				if (!versionInfo.IsNewInstallation && !versionInfo.IsSeedDataUpgrade && !versionInfo.IsProductUpgrade)
				{
					systemRuleHandler.Initialize();
					this.VerifyFileConnectionPath();
					this.VerifyArchiveConnectionPath();

					return;
				}

				try
				{
					// Only a seed-data upgrade names the old seed-data version; a new installation
					// or a product-only upgrade logs the generic message.
					var message = versionInfo.IsSeedDataUpgrade
						? string.Format(CultureInfo.InvariantCulture, "Upgrading seed data from version {0} to {1}", versionInfo.OldSeedDataVersion, 202102251326L)
						: "Seeding database..";

					_systemLog.Info(message);

					var completedHighPrioSeederNames = new List<string>();

					// Priority-10 seeders share one transaction with MinReqMark flags; their names
					// are logged only after it returns, so no completion is reported if that
					// transaction throws.
					_transactionUtility.RunInTransaction(TransactionFlags.MinReqMark, () =>
					{
						// The high priority stuff needs to be in a separate transaction
						foreach (var seeder in this._seeders.Where(seeder => seeder.Priority() == 10))
						{
							if (seeder.Seed(versionInfo))
							{
								completedHighPrioSeederNames.Add(seeder.Name);
							}
						}
					});

					this.LogSeederCompletion(versionInfo.IsNewInstallation, completedHighPrioSeederNames);

					// If there are new rules, they must be initialized before the rest of the seeding since they may be used during seeding.
					systemRuleHandler.Initialize();

					// Remaining seeders run highest priority first, each in its own transaction
					// after the rules are initialized; a seeder whose Seed returns false is not
					// logged as completed.
					foreach (var seeder in this._seeders.Where(seeder => seeder.Priority() != 10)
						.OrderByDescending(seeder => seeder.Priority()))
					{
						var completed = false;

						this._transactionUtility.RunInTransaction(() => { completed = seeder.Seed(versionInfo); });

						if (completed)
						{
							this.LogSeederCompletion(versionInfo.IsNewInstallation, seeder.Name);
						}
					}
				}
				catch (Exception ex)
				{
					// Seeding errors are logged and rethrown, so startup does not carry on with a
					// partially seeded database.
					_systemLog.Error("Error during seeding of database", ex);
					throw;
				}
			}
		}

		private Version GetOldProductVersion()
		{
			var systemInfo =
				_repositoryFactory.GetModelRepository<SystemInfo>()
					.GetAll()
					.SingleOrDefault();

			var success = Version.TryParse(systemInfo?.ProductVersion, out var oldProductVersion);

			if (success)
				return oldProductVersion;
			else
				return new Version(0, 0, 0, 0);
		}

		/// <summary>
		/// Returns 0 when there is no SystemInfo row.
		/// </summary>
		private long GetOldSeedDataVersion()
		{
			var systemInfo1 =
				this._repositoryFactory.GetModelRepository<SystemInfo>()
					.GetAll()
					.SingleOrDefault();

			if (systemInfo1 == null)
				return 0;

			return systemInfo1.SeedDataVersion;
		}

		/// <summary>
		/// First throws InvalidOperationException when no seeder implements IFileConnectionSeeder;
		/// the as-cast cannot yield null because First matched that type.
		/// </summary>
		private void VerifyFileConnectionPath()
		{
			var fileConnectionSeeder = _seeders.First(x => x is IFileConnectionSeeder) as IFileConnectionSeeder;

			fileConnectionSeeder.VerifyFileConnection();
		}

		/// <summary>
		/// Same lookup for the archive seeder, which also exposes VerifyFileConnection.
		/// </summary>
		private void VerifyArchiveConnectionPath()
		{
			var fileConnectionSeeder = _seeders.First(x => x is IArchiveConnectionSeeder) as IArchiveConnectionSeeder;

			fileConnectionSeeder.VerifyFileConnection();
		}

		private void LogSeederCompletion(bool newInstallation, IEnumerable<string> completedSeeders)
		{
			foreach (var message in completedSeeders)
			{
				this.LogSeederCompletion(newInstallation, message);
			}
		}

		/// <summary>
		/// Produces, for example, 'Seeding of X completed' on a new installation and 'Upgrading of
		/// X completed' otherwise.
		/// </summary>
		private void LogSeederCompletion(bool newInstallation, string completedSeeder)
		{
			this._systemLog.Info(
				() => string.Format(
					CultureInfo.InvariantCulture,
					"{0} of {1} completed",
					newInstallation ? "Seeding" : "Upgrading",
					completedSeeder));
		}
	}
}
