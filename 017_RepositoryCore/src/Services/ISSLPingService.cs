/*
 * Only Initialize and Terminate, which SSLPingService takes from the Service base class.
 */
namespace Repository.Core.Services
{
    public interface ISSLPingService
    {
        void Initialize();
        void Terminate();
    }
}
