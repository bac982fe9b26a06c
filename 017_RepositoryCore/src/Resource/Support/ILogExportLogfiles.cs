/*
 * Asynchronously reads logs from a location and gathers the logs in a folder into an output
 * folder.
 */
using System.Threading.Tasks;

namespace Repository.Core.Resource.Support
{
    public interface ILogExportLogfiles
    {
        Task LoadAndRead(string logsLocation);

        Task GetLogsInFolder(string logsLocation, string outputFolder);
    }
}
