/*
 * Listens on a named PostgreSQL notification channel and passes each alert payload to a callback
 * given at construction. Start keeps retrying until it connects, using its own unpooled connection
 * with the configured keep-alive. The connection factory gets a callback that runs Start again and
 * then the caller's reconnect action, so a lost connection leads back into the same connect loop.
 */
namespace Repository.Core.Database
{
  using System;
  using System.Data.Common;
  using Devart.Data.PostgreSql;
  using global::Repository.Core.Database.Information;
  using Garvovex.Sense.Common.Configuration;
  using Garvovex.Sense.ExtendedFramework.Extensions;
  using Garvovex.Sense.Logging;

  public class DatabaseChannelReceiver : DatabaseChannelSupport, IDatabaseChannelReceiver
  {
    private readonly IDatabaseConnectionFactory _connectionFactory;
    private readonly ISenseDatabaseInformation _databaseInformation;
    private readonly Action<string> _notificationReceivedAction;
    private readonly INodeConfig _nodeConfig;
    private IDatabaseNotificationChannel _channel;
    private readonly string _channelName;

    public DatabaseChannelReceiver(IDatabaseConnectionFactory connectionFactory, ISenseDatabaseInformation databaseInformation, string channelName, IQSLog logger, Action<string> notificationReceivedAction, INodeConfig nodeConfig)
      : base($"listing on {channelName}", logger)
    {
      _connectionFactory = connectionFactory;
      _databaseInformation = databaseInformation;
      _channelName = channelName;
      _notificationReceivedAction = notificationReceivedAction;
      _nodeConfig = nodeConfig;
    }

    public void Start(Action reconnectAction)
    {
      // Blocks, retrying every half second, until the whole sequence of create, open, create
      // channel and start runs without throwing.
      WaitForConnect(() =>
      {
        // Pooling is disabled for this connection.
        var receiverConnection = _connectionFactory.CreateConnection(DisablePooling(_databaseInformation.ConnectionString, _nodeConfig.AppConfig.DatabaseChannelReceiverKeepAlive.Value), () =>
        {
          // Listening is restarted before the caller's action runs, so reconnectAction is called
          // only after the new channel has started.
          Start(reconnectAction);
          reconnectAction?.Invoke();
        });
        receiverConnection.Open();
        _channel = _connectionFactory.CreateNotificationChannel(receiverConnection, _channelName);
        // The handler is attached before the channel starts.
        _channel.Alert += HandleChangeNotification;
        _channel.Start();
      });
    }

    /// <summary>
    /// Parses the connection string with the PostgreSQL builder, turns pooling off and sets
    /// KeepAlive, then returns the rebuilt string.
    /// </summary>
    private static string DisablePooling(string databaseInformationConnectionString, int keepAlive)
    {
      var connBuilder = new PgSqlConnectionStringBuilder(databaseInformationConnectionString)
      {
        Pooling = false,
        KeepAlive = keepAlive
      };
      var connStringBuilder = (DbConnectionStringBuilder)connBuilder;
      return connStringBuilder.ConnectionString;
    }

    public void Start()
    {
      Start(null);
    }

    private void HandleChangeNotification(object sender, PgSqlAlerterAlertEventArgs e)
    {
      // The payload is passed on unchanged; exceptions thrown by the callback are not caught here.
      _notificationReceivedAction.Invoke(e.Payload);
    }
  }
}
