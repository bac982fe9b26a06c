namespace Repository.Core.Database
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Threading;
  using Garvovex.Sense.Logging;

  public abstract class DatabaseChannelSupport
  {
    private readonly string _purpose;
    protected IQSLog Logger { get; }

    protected DatabaseChannelSupport(string purpose, IQSLog logger)
    {
      _purpose = purpose;
      Logger = logger;
    }

    /// <summary>
    /// The purpose string is only used for log messages.
    /// </summary>
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
    protected void WaitForConnect(Action connectAction)
    {
      // Retries every 500 ms until connectAction succeeds, with no upper limit; the caller blocks
      // meanwhile.
      var n = 0;
      for (; ;)
      {
        Logger.Debug("Connect to database for " + _purpose);
        try
        {
          connectAction();
          break;
        }
        catch (Exception e)
        {
          // With 500 ms sleeps this logs about every 30 seconds: failed attempts 1, 61, 121 and so
          // on.
          if (n % 60 == 0)
          {
            // Log of each attempt that fails would flood the log (and use disk space), hence we only log once a minute
            Logger.Warn($"Connect to database for {_purpose} failed still trying. Failed attempts: {n + 1}", e);
          }
          n++;
          Thread.Sleep(500);
        }
      }
    }
  }
}
