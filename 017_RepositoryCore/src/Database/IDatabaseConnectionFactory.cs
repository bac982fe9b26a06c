/*
 * Creates database connections, notification channels bound to an existing connection, and
 * connection monitors built from a connection string or from a connection.
 */
using System;

namespace Repository.Core.Database
{
    public interface IDatabaseConnectionFactory
    {
        /// <summary>
        /// This overload takes a reconnect callback; the overload below takes none.
        /// </summary>
        IDatabaseConnection CreateConnection(string connectionString, Action reconnectAction);
        IDatabaseConnection CreateConnection(string connectionString);
        IDatabaseNotificationChannel CreateNotificationChannel(IDatabaseConnection connection, string channelName);
        IDatabaseNotificationChannel CreateNotificationChannel(IDatabaseConnection connection);
        IDatabaseConnectionMonitor CreateDatabaseConnectionMonitor(string connectionString);
        IDatabaseConnectionMonitor CreateDatabaseConnectionMonitor(IDatabaseConnection databaseConnection);
    }
}
