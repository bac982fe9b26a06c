/*
 * Imports an app file asynchronously by path and name, deleting the file afterwards by default,
 * and provides the user import folder and a file-hardening path helper.
 */
using System.Threading.Tasks;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface IAppUploadResourceSupport
    {
        Task<App> ImportAsync(string path, string name, bool keepData, bool deleteFileAfterwards = true, bool appendPrivileges = false, bool excludeConnections = false, bool deleteAppOnFail = false);

        string GetUserImportFolder();

        string ApplyFileHardening(string sourcePath, bool concernsDefaultApps);
    }
}
