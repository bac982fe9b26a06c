/*
 * Declares asynchronous processing of messages for given topics, cancellable by a token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Repository.Core.Licensing.LicenseServer
{
    public interface ILicenseServiceMqMessageHandler
    {
        Task<bool> ProcessMessages(string[] mqTopics, CancellationToken token);
    }
}
