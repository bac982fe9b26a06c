/*
 * Sends notifications to PostgreSQL channels over one connection opened by Start, which retries
 * until connecting succeeds. Start has to complete before SendNotification is called, because the
 * channel field is only set there.
 */
namespace Repository.Core.Database
{
  using System;
  using global::Repository.Core.Database.Information;
  using Garvovex.Sense.ExtendedFramework.Extensions;
  using Garvovex.Sense.Logging;

  public class DatabaseChannelSender : DatabaseChannelSupport, IDatabaseChannelSender
  {
    private readonly IDatabaseConnectionFactory _connectionFactory;
    private readonly ISenseDatabaseInformation _databaseInformation;

    private IDatabaseConnection _senderConnection;
    private IDatabaseNotificationChannel _channel;

    public DatabaseChannelSender(IDatabaseConnectionFactory connectionFactory, ISenseDatabaseInformation databaseInformation, IQSLog logger) : base("sending notification", logger)
    {
      _connectionFactory = connectionFactory;
      _databaseInformation = databaseInformation;
    }

    public void Start()
    {
      WaitForConnect(() =>
      {
        _senderConnection = _connectionFactory.CreateConnection(_databaseInformation.ConnectionString);
        _senderConnection.Open();
        _channel = _connectionFactory.CreateNotificationChannel(_senderConnection);
      });
    }

    public void SendNotification(string payload, string channelName)
    {
      try
      {
        _channel.SendNotification(payload, channelName, true);
        Logger.Debug("Successfully sent alert to PostgreSQL on channel " + channelName + " payload: " + payload);
      }
      catch (Exception e)
      {
        // A null payload is reported with length 0. The error is logged with its message, stack
        // trace and payload and then swallowed, so the caller gets no sign that the send failed.
        Logger.Error("Failed to send alert to PostgreSQL on channel " + channelName + " payload length: " + (payload?.Length ?? 0).AsInvariant() +
                     ". due to error: " + e.Message + ". error stack:" + e.StackTrace + " payload " + payload, e);
      }
    }
  }
}
