/*
 * Background work that deletes expired message queue messages, using a command timeout from node
 * configuration. It logs the count and, when message-queue tracing is on, writes a trace line. On
 * a database connection failure it waits, checking the connection every second, until the database
 * is back, and leaves IsComplete unset for that run.
 */
namespace Repository.Core.Database
{
  using System.Threading;
  using Garvovex.Sense.Common.Configuration;
  using Garvovex.Sense.Common.Logging;
  using Garvovex.Sense.Logging;
  using global::Repository.Core.BackgroundWork;
  using global::Repository.Core.Exceptions;
  using global::Repository.Domain.Logging;

  /// <summary>Maintains the message queue by purging expired messages (if any)</summary>
  internal class MqMessageMaintenance : BackgroundWorkBase
  {
    private readonly IMq _mq;
    private readonly IQSLog _log;
    private readonly ITraceLogger<TraceLogFacility> _traceLogger;
    private readonly int _commandTimeout;

    public MqMessageMaintenance(IMq mq, IQSLogManager logManager, ITraceLogger<TraceLogFacility> traceLogger, INodeConfig nodeConfiguration) : base("MQ Message Maintenance", "Removal of expired message queue messages")
    {
      _mq = mq;
      _log = logManager.GetLogger(Facility.Server, GetType());
      _traceLogger = traceLogger;
      // The timeout is cut to whole seconds, so 90.7 seconds becomes 90.
      _commandTimeout = ((int)nodeConfiguration.MqMessageMaintenanceDatabaseTimeout.Value.TotalSeconds);
    }

    /// <inheritdoc />
    protected internal override void PerformExecution()
    {
      try
      {
        _mq.DeleteExpired(out var expiredMessages, _commandTimeout);
        if (expiredMessages > 0)
        {
          _log.Debug($"Deleted {expiredMessages} expired messages from message queue");
        }
        TraceLogPurging(expiredMessages);
        // Set only after a purge succeeds.
        IsComplete = true;
      }
      catch (DatabaseConnectionException)
      {
        _log.Warn("Could not delete expired messages from message queue due to problems with QSMQ database connection; pausing until database is available..");

        // This loop has no limit, so the worker's thread stays here until VerifyConnection returns
        // true. Any other exception type is not caught here.
        while (!DatabaseAvailable())
        {
          Thread.Sleep(1000);
        }
        _log.Info("Connection to QSMQ database restored, resuming to purge message queue..");
      }
    }

    private void TraceLogPurging(int deletedMessages)
    {
      // Returns at once when message-queue tracing is off. When it is on, a line is written even
      // when nothing was deleted.
      if (!_traceLogger.IsActive(TraceLogFacility.MessageQueue)) return;
      _traceLogger.Info(_log, TraceLogFacility.MessageQueue, deletedMessages > 0
        ? $"Deleted {deletedMessages} expired messages"
        : "Message queue maintenance did not result in any deleted messages");
    }

    private bool DatabaseAvailable() => _mq.VerifyConnection();
  }
}
