/*
 * Turns app import requests into calls to the upload support service. Add and AddAsync take a
 * path. Import and ImportAsync take only a file name, which must point to a file that exists
 * directly under the user's import folder. Each async method passes the same seven arguments to
 * the support's ImportAsync, except that the fourth argument is true for Add and false for Import.
 * Each sync method calls its async partner and unwraps a task that has already faulted.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Repository.Domain.Model;
using Repository.Localization;
using Repository.Core.Exceptions;

namespace Repository.Core.Resource
{
    internal class AppUploadResource : IAppUploadResourceAsync, IAppUploadResource
    {
        private readonly Support.IAppUploadResourceSupport _appUploadResourceSupport;

        public AppUploadResource(Support.IAppUploadResourceSupport appUploadResourceSupport)
        {
            _appUploadResourceSupport = appUploadResourceSupport;
        }

        public Task<App> AddAsync(
            string path,
            string name,
            bool keepData = true,
            bool appendPrivileges = false,
            bool excludeConnections = false)
        {
            // The last argument is false here and in ImportAsync.
            return _appUploadResourceSupport.ImportAsync(path, name, keepData, true, appendPrivileges, excludeConnections, false);
        }

        public string GetUserImportFolder()
        {
            return _appUploadResourceSupport.GetUserImportFolder();
        }

        [RESTMethodLogging(AuditActivityLog = true,
            UseCase = Garvovex.Sense.Common.Logging.UseCase.ImportApp, Service = Garvovex.Sense.Common.Logging.GarvovexService.Repository)]
        public App Add(
            string path,
            string name,
            bool keepData = true,
            bool appendPrivileges = false,
            bool excludeConnections = false)
        {
            // Only the sync Add runs the path through ApplyFileHardening. AddAsync called directly
            // passes its path on unchanged.
            Task<App> addAsync = AddAsync(
                _appUploadResourceSupport.ApplyFileHardening(path, false),
                name,
                keepData,
                appendPrivileges,
                excludeConnections);
            // If the task has already faulted, its inner exception is rethrown so callers see the
            // original exception type. If the task faults only after this check, Result blocks and
            // throws an AggregateException.
            if (addAsync.IsFaulted)
            {
                throw addAsync.Exception.InnerException;
            }

            return addAsync.Result;
        }

        public Task<App> ImportAsync(
            string filename,
            string name,
            bool keepData = true,
            bool appendPrivileges = false,
            bool excludeConnections = false)
        {
            // Rooted names such as "C:\x.qvf" are refused, so every name is resolved relative to
            // the import folder.
            if (Path.IsPathRooted(filename))
            {
                throw new ValidationFailedException(QRS.repository_core_resource_appuploadresource_import_invalid_filename);
            }

            string path = Path.Combine(GetUserImportFolder(), filename);

            var fileinfo = new FileInfo(path);
            // FileInfo.FullName resolves ".." segments, so any name that climbs out of the folder
            // no longer matches. For example, with folder C:\imp and name "a\..\b.qvf", the
            // combined path is "C:\imp\a\..\b.qvf" but FullName is "C:\imp\b.qvf", so the request
            // is rejected. Case differences alone are allowed.
            if (!fileinfo.Exists || string.Compare(path, fileinfo.FullName, StringComparison.OrdinalIgnoreCase) != 0)
            {
                throw new ValidationFailedException(QRS.repository_core_resource_appuploadresource_import_invalid_filename);
            }

            return _appUploadResourceSupport.ImportAsync(path, name, keepData, false, appendPrivileges, excludeConnections, false);
        }

        [RESTMethodLogging(AuditActivityLog = true,
            UseCase = Garvovex.Sense.Common.Logging.UseCase.ImportApp, Service = Garvovex.Sense.Common.Logging.GarvovexService.Repository)]
        public App Import(
            string filename,
            string name,
            bool keepData = true,
            bool appendPrivileges = false,
            bool excludeConnections = false)
        {
            // This uses the same unwrapping as Add: an early fault rethrows the inner exception,
            // and a later one comes through Result.
            Task<App> addAsync = ImportAsync(filename, name, keepData, appendPrivileges, excludeConnections);
            if (addAsync.IsFaulted)
            {
                throw addAsync.Exception.InnerException;
            }

            return addAsync.Result;
        }
    }
}
