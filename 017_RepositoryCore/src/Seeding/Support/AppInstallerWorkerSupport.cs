namespace Repository.Core.Seeding.Support
{
	using System;
	using Garvovex.Sense.Logging;
	using global::Repository.Core.Resource;
	using global::Repository.Core.Resource.Support;
	using global::Repository.Domain.Model;
	using global::Repository.Domain.Repository.Common;

	/// <summary>
	/// Imports, copies and replaces apps for the default-app installer.
	/// </summary>
	public class AppInstallerWorkerSupport : IAppInstallerWorkerSupport
	{
		private readonly IModelRepository<App> _appRepository;
		private readonly IAppResource _appResource;
		private readonly IAppUploadResourceSupport _appUploadResourceSupport;

		public AppInstallerWorkerSupport(
			IAppUploadResourceSupport appUploadResourceSupport,
			IAppResource appResource,
			IModelRepository<App> appRepository)
		{
			this._appUploadResourceSupport = appUploadResourceSupport;
			this._appResource = appResource;
			this._appRepository = appRepository;
		}

		public App MakeCopy(Guid id, string name)
		{
			return this._appResource.MakeCopy(id, name);
		}

		public App Add(
			string sourceFilePath,
			string name)
		{
			return this.ImportApp(sourceFilePath, name);
		}

		public App Replace(
			string sourceFilePath,
			string name,
			Guid replaceId,
			string sourceProductVersion)
		{
			// The temporary name carries the product version and a "_new" suffix so it cannot
			// collide with the app being replaced.
			var newApp = this.ImportApp(sourceFilePath, name + "_" + sourceProductVersion + "_new");

			try
			{
				return this._appResource.Replace(newApp.ID, replaceId);
			}
			finally
			{
				// cleanup newly imported app, if import worked but the subsequent replace failed. By default, imported apps are not published,
				// so it only do any harm in the repo as long as it's not in use, e.g. cannot be seeded.
				if (this._appRepository.ExistsByID(newApp.ID))
				{
					this._appResource.Delete(newApp.ID);
				}
			}
		}

		private App ImportApp(
			string sourceFilePath,
			string name)
		{
			var importTask = _appUploadResourceSupport.ImportAsync(
				_appUploadResourceSupport.ApplyFileHardening(sourceFilePath, true),
				name,
				true,
				false,
				false,
				false,
				true);

			// The import runs synchronously here. Rethrowing the inner exception gives callers the
			// real cause instead of an AggregateException; any other failure surfaces through
			// Result.
			if (importTask.IsFaulted)
			{
				throw importTask.Exception.InnerException;
			}

			return importTask.Result;
		}
	}
}
