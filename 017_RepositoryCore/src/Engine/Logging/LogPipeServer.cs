/*
 * Runs the receiving end of the engine's logging pipe. Start launches a thread that creates a pipe
 * instance and waits for a connection asynchronously. Once an engine connects, HandleEngineLogs
 * reads messages in a loop until the pipe disconnects or the token is cancelled, then disposes the
 * stream and listens again. The first byte of each message selects config handling, which updates
 * the facility column map held by the item parser and the engine logger, or log item handling,
 * which parses the item and forwards it to the engine logger. Start and Stop share a lock and the
 * IsStarted flag, and Stop cancels the token that the async loop checks.
 */
using System;
using System.Threading;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using System.Threading.Tasks;
using System.IO;

namespace Repository.Core.Engine.Logging
{
    /// <summary>
    /// Opens a named pipe with Engine. When Engine is ready it will start logs over the pipe.
    /// </summary>
    internal class LogPipeServer : Garvovex.Sense.Logging.Loggable, ILogPipeServer, IDisposable
    {
        /// <summary>
        /// Marker values expected in the first byte of each pipe message; FacilityColumnMapParser
        /// checks the config marker again.
        /// </summary>
        internal const int CONFIG_PACKAGE_BYTE = 1;
        internal const int LOG_ITEM_PACKAGE_BYTE = 0;

        private readonly IEngineLogger _engineLogger;
        private readonly IFacilityColumnMapParser _facilityColumnMapParser;
        private readonly INamedPipeServerStreamFactory _serverStreamFactory;

        /// <summary>
        /// Not readonly because InnerStart swaps in a new source after a cancelled one, since a
        /// cancelled source cannot be reset.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private Thread _runningThread;
        private readonly int _bufferSize;
        private readonly IEngineLogItemParser _engineLogItemParser;
        /// <summary>
        /// Serializes Start and Stop so that IsStarted, the thread field and the token source
        /// change together.
        /// </summary>
        private readonly Object _statusLock = new Object();

        public LogPipeServer(IQSLogManager logManager, IEngineLogger engineLogger, IFacilityColumnMapParser facilityColumnMapParser, IEngineLogItemParser engineLogItemParser, INamedPipeServerStreamFactory serverStreamFactory)
            : base(Facility.Repository, logManager)
        {
            if (logManager == null)
            {
                throw new ArgumentNullException("logManager");
            }

            if (engineLogger == null)
            {
                throw new ArgumentNullException("engineLogger");
            }

            if (engineLogItemParser == null)
            {
                throw new ArgumentNullException("engineLogItemParser");
            }

            if (facilityColumnMapParser == null)
            {
                throw new ArgumentNullException("facilityColumnMapParser");
            }

            if (serverStreamFactory == null)
            {
                throw new ArgumentNullException("serverStreamFactory");
            }

            _engineLogger = engineLogger;
            _engineLogItemParser = engineLogItemParser;
            _facilityColumnMapParser = facilityColumnMapParser;
            _serverStreamFactory = serverStreamFactory;

            _cancellationTokenSource = new CancellationTokenSource();
            // Taking the larger of the two minimums keeps both parsers' bufferSize precondition
            // met whatever values they report; the added constant only enlarges each read.
            _bufferSize = Math.Max(_engineLogItemParser.MinimumBuffer, _facilityColumnMapParser.MinimumBuffer) + 524424;
        }

        public bool IsStarted { get; private set; }

        public void Start()
        {
            Log.Info("Starting Engine logging pipe server..");

            lock (_statusLock)
            {
                // A second Start is a no-op, so each start launches only one listener thread.
                if (IsStarted)
                {
                    Log.Info("Engine logging pipe server already started");
                    return;
                }


                InnerStart();

                IsStarted = true;

                Log.Info("Engine logging pipe server started");
            }
        }

        /// <summary>
        /// Virtual and internal, so the thread mechanics can be overridden while the locking in
        /// Start and Stop stays the same.
        /// </summary>
        internal virtual void InnerStart()
        {
            // Needed after a Stop: ListenForNewEngine returns at once on a cancelled token, so
            // reusing the old source would start a thread that does nothing.
            if (_cancellationTokenSource.IsCancellationRequested)
            {
                _cancellationTokenSource = new CancellationTokenSource();
            }

            // The thread only creates the stream and begins the wait; the reading itself runs on
            // callbacks and async continuations.
            _runningThread = new Thread(ThreadStartServer);

            _runningThread.Start();

        }

        public void Stop()
        {
            Log.Info("Stopping Engine logging pipe..");

            lock (_statusLock)
            {
                if (!IsStarted)
                {
                    Log.Info("Engine logging pipe server already stopped");
                    return;
                }

                InnerStop();

                IsStarted = false;

                Log.Info("Engine logging pipe stopped");
            }

        }

        internal virtual void InnerStop()
        {
            // Cancelling first lets the read loop and the re-listen paths stop at their next token
            // check. Interrupt wakes the thread if it is blocked, and if it has not exited within
            // 10 seconds it is aborted.
            _cancellationTokenSource.Cancel();
            _runningThread.Interrupt();
            if (!_runningThread.Join(10000))
            {
                _runningThread.Abort();
            }
        }

        /// <summary>
        /// Entry point of the listener thread; any exception is rethrown wrapped in
        /// LogPipeServerException.
        /// </summary>
        internal void ThreadStartServer()
        {
            try
            {
                ListenForNewEngine(_cancellationTokenSource.Token);
            }
            catch (Exception e)
            {
                throw new LogPipeServerException("LogPipeServer Exception in thread", e);
            }
        }

        /// <summary>
        /// This check also ends the reconnect cycle, because both the failed-connection path and
        /// HandleEngineLogs call back into this method.
        /// </summary>
        private void ListenForNewEngine(CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            /* The stream will be disposed outside of this method if there were errors within its operations, or when the thread is cancelled/interrupted */
            var serverStream = _serverStreamFactory.Create();
            Log.Info("Log pipe server is waiting for a new Engine logging pipe to connect.");

            // The callback runs when a client connects. On a failed connection it disposes this
            // instance and starts a new wait; otherwise it hands the stream to HandleEngineLogs.
            serverStream.BeginWaitForConnection(asyncResult =>
            {
                try
                {
                    serverStream.EndWaitForConnection(asyncResult);
                }
                catch (Exception e)
                {
                    Log.Error("LogPipeServer failed to complete connection", e);
                    serverStream.Dispose();
                    ListenForNewEngine(token);
                    return;
                }
                // The task is not awaited; HandleEngineLogs logs errors from its read loop itself
                // and disposes the stream.
                var task = HandleEngineLogs(serverStream, token);
            }, this);
        }

        private async Task HandleEngineLogs(INamedPipeServerStreamWrapper serverStream, CancellationToken token)
        {
            if (serverStream == null)
            {
                throw new ArgumentNullException("serverStream");
            }

            Log.Info("Log pipe found an Engine to receive Engine logs from.");

            try
            {
                // Each pass handles one message. HandleMessageFromClient returns at once on a
                // zero-byte read, and the loop ends once the pipe no longer reports a connection.
                while (serverStream.IsConnected && !token.IsCancellationRequested)
                {
                    await HandleMessageFromClient(serverStream);
                }
            }
            catch (IOException e)
            {
                Log.Error("LogPipeServer IOException", e);
            }
            catch (Exception e)
            {
                Log.Error("LogPipeServer Exception", e);
            }


            // The stream is disposed whether the loop ended by disconnect, cancellation or error;
            // only cancellation keeps the server from listening for the next engine.
            serverStream.Dispose();
            if (token.IsCancellationRequested)
            {
                return;
            }
            
            Log.Info("Stopped receiving logs from an Engine.");

            ListenForNewEngine(token);
        }

        private async Task HandleMessageFromClient(INamedPipeServerStreamWrapper stream)
        {
            //Read a buffer full from the stream. Remember: we might not have read an entire log item here, or even a complete segment.
            var buffer = new byte[_bufferSize];

            try
            {
                // A fresh buffer is used for each message. In message mode a read stops at the end
                // of a message, and the parsers read more of that message from the stream if it
                // did not fit.
                var numBytes = await stream.ReadAsync(buffer, 0, _bufferSize);

                // This means the stream has been disconnected simply, and has been disposed above
                if (numBytes <= 0)
                {
                    return;
                }
                
                // A first byte that matches neither marker falls through the switch, and the
                // message is dropped without a log entry.
                switch (buffer[0])
                {
                    case CONFIG_PACKAGE_BYTE:
                        // The parser may replace its buffer while reading, but only the returned
                        // map is used here.
                        var facilityColumnMap = _facilityColumnMapParser.Parse(stream, numBytes, buffer, _bufferSize);
                        Log.Info(Format.AsInvariant($"Received log configuration from Engine. Number of facilities: {facilityColumnMap.Keys.Count}"));
                        _engineLogItemParser.SetFacilityColumnMap(facilityColumnMap);
                        _engineLogger.Initialize(facilityColumnMap);
                        _engineLogger.Log(new EngineLogItem() { Facility = Facility.Repository, LogLevel = QSLogLevel.Debug, Message = $"Configuration package for Engine logging received by Repository. {facilityColumnMap.Keys.Count} facilities." });
                        return;

                    case LOG_ITEM_PACKAGE_BYTE:
                        _engineLogger.Log(_engineLogItemParser.Parse(stream, numBytes, buffer, _bufferSize));
                        return;
                }
            }
            catch (Exception e)
            {
                // Errors are reported both to this component's log and as an Error item through
                // the engine logger, and the loop then moves on to the next message.
                Log.Error("Failed to handle log pipe message", e);
                _engineLogger.Log(new EngineLogItem() { Facility = Facility.Repository, LogLevel = QSLogLevel.Error, Message = $"Repository encountered an issue when reading logs from Engine. Possibly protocol violation. {e.Message}" });
            }
        }

        #region IDisposable-Pattern

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~LogPipeServer()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stop returns early when the server is not started, so disposing a stopped server
                // only disposes the token source; the finalizer path releases nothing.
                Stop();
                _cancellationTokenSource.Dispose();
            }
        }

        #endregion
    }
}
