/*
 * Starts a database channel and sends payloads to named channels.
 */
namespace Repository.Core.Database
{
    public interface IDatabaseChannelSender
    {
        void Start();
        void SendNotification(string payload, string channelName);
    }
}
