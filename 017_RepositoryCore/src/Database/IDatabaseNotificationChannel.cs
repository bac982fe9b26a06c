/*
 * Notification channel over a Devart PostgreSQL alerter. It raises alert and lost-connection
 * events and sends payloads, with retry enabled by default.
 */
using Devart.Data.PostgreSql;

namespace Repository.Core.Database
{
    public interface IDatabaseNotificationChannel
    {
        event PgSqlAlerterAlertEventHandler Alert;
        event DatabaseChannelLostConnectionHandler LostConnection;
        void Start();
        void SendNotification(string payload, string channel, bool retry = true);
    }
}
