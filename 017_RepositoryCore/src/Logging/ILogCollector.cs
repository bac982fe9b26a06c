/*
 * Declares a log collector controlled only through Start and Stop.
 */
namespace Repository.Core.Logging
{
    public interface ILogCollector
    {
        void Start();

        void Stop();
    }
}
