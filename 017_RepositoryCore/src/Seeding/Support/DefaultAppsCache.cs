/*
 * Keeps an in-memory list of default apps. The list is loaded with security disabled through
 * IDefaultAppsUtil when Initialize runs, and reloaded whenever the change monitor reports an
 * AppSeedInfo change. Until Initialize is called the list is empty, so IsDefaultApp returns false.
 */
namespace Repository.Core.Seeding.Support
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using global::Repository.Core.Repository.Notification;
	using global::Repository.Core.Security;
	using global::Repository.Domain.Model;

	public sealed class DefaultAppsCache : IDefaultAppsCache, IDisposable
	{
		private readonly ISecurityWorkScope _securityWorkScope;
		private readonly IChangeMonitor _changeMonitor;
		private IList<App> _defaultApps = new List<App>();

		public DefaultAppsCache(
			ISecurityWorkScope securityWorkScope,
			IChangeMonitor changeMonitor)
		{
			_securityWorkScope = securityWorkScope;
			_changeMonitor = changeMonitor;

			_changeMonitor.RegisterEntityChangedEventHandler(new[] {typeof(AppSeedInfo)}, ChangeMonitor_EntityChanged);
		}

		public void Initialize()
		{
			UpdateCache();
		}

		public IList<App> GetDefaultApps()
		{
			return _defaultApps;
		}

		public bool IsDefaultApp(Guid id)
		{
			return GetDefaultApps().Any(x => x.ID == id);
		}

		public void Dispose()
		{
			_changeMonitor.UnRegisterEntityChangedEventHandler(new[] {typeof(AppSeedInfo)}, ChangeMonitor_EntityChanged);
		}

		private void UpdateCache()
		{
			// The list is replaced as a whole rather than edited, so a caller holding an earlier
			// list from GetDefaultApps keeps that snapshot.
			_securityWorkScope.WorkDisabled<IDefaultAppsUtil>(defaultAppsUtil => { _defaultApps = defaultAppsUtil.GetDefaultApps().ToList(); });
		}

		private void ChangeMonitor_EntityChanged(object sender, EntityChangedEventArgs e)
		{
			if (e.ChangeInfo.EntityType != typeof(AppSeedInfo))
				return;

			UpdateCache();
		}
	}
}
