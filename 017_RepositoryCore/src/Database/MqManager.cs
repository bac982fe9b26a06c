/*
 * Buffers messages in memory and writes them to the message queue on one background thread, so
 * callers of Enqueue do not wait on the database. Start creates the cancellation source, the
 * termination event and the thread. Stop and Dispose cancel that source and wait on the event,
 * which the thread sets when it exits. The thread takes one message at a time and keeps it while
 * the database connection is down, polling until the connection returns and dropping the oldest
 * pending messages beyond a fixed cap. Other write failures are logged, and the message is
 * discarded.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Serialization;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Domain.Logging;

namespace Repository.Core.Database
{
	internal class MqManager : IMqManager
	{
		/// <summary>
		/// The cap is applied only while the database is unreachable; pending messages beyond it
		/// are dropped oldest first.
		/// </summary>
		private const int MAX_NUMBER_OF_PENDING_MESSAGES = 5000;
		
		/// <summary>
		/// StringEnumConverter makes trace output show enum names instead of numbers.
		/// </summary>
		private static readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings
		{
			Converters = new JsonConverter[]
			{
				new StringEnumConverter()
			}
		};
		
		
		private readonly ITraceLogger<TraceLogFacility> _traceLogger;
		private readonly IMq _mq;
		private readonly IQSLog _log;

		private BlockingCollection<MqMessage> _pendingMessages;

		private ManualResetEvent _queueProcessorTerminated;
		private CancellationTokenSource _cancellationTokenSource;
		private Thread _queueProcessorThread;

		private bool _disposed;
		
		public MqManager(IQSLogManager logManager, ITraceLogger<TraceLogFacility> traceLogger, IMq mq)
		{
			_traceLogger = traceLogger;
			_mq = mq;
			_log = logManager.GetLogger(Garvovex.Sense.Logging.Facility.Database, GetType());

			_pendingMessages = new BlockingCollection<MqMessage>();
		}

		/// <summary>
		/// A missing token source counts as canceled, as does a requested cancellation.
		/// </summary>
		private bool Canceled => _cancellationTokenSource?.IsCancellationRequested ?? true;

		public bool Running => _queueProcessorThread != null;

		/// <summary>
		/// The collection is unbounded, so adding does not wait, and messages added before Start
		/// stay queued until the processor thread runs.
		/// </summary>
		public void Enqueue(MqMessage message)
		{
			_pendingMessages.Add(message);
		}

		public void Start()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(nameof(MqManager));
			}

			// A second Start while the thread exists does nothing.
			if (Running)
			{
				return;
			}

			_cancellationTokenSource = new CancellationTokenSource();

			_queueProcessorTerminated = new ManualResetEvent(false);

			_queueProcessorThread = new Thread(QueueProcessor) { IsBackground = true };
			_queueProcessorThread.Start();
		}
		
		public void Stop()
		{
			if (_disposed || !Running)
			{
				return;
			}

			// Wait until all pending messages are added, or time limit reached
			var timeOut = DateTime.Now.AddSeconds(10);
			// Gives the processor up to 10 seconds, polling every 200 ms, to drain the queue
			// before cancelling. Anything still pending afterwards stays in the collection.
			while (DateTime.Now < timeOut && _pendingMessages.Any())
			{
				Thread.Sleep(200);
			}
			
			// Cancelling unblocks Take on the processor thread. WaitOne then blocks until the
			// thread's finally block signals, so the objects disposed below are not torn down
			// while the thread still uses them.
			_cancellationTokenSource.Cancel();
			_queueProcessorTerminated.WaitOne();

			_cancellationTokenSource.Dispose();
			_cancellationTokenSource = null;

			_queueProcessorTerminated.Dispose();
			_queueProcessorTerminated = null;

			_queueProcessorThread = null;
		}

		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_cancellationTokenSource")]
		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_queueProcessorTerminated")]
		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_pendingMessages")]
		public void Dispose()
		{
			if (_disposed)
			{
				return;
			}

			// Set first, so a repeated Dispose returns at once and a later Start throws
			// ObjectDisposedException.
			_disposed = true;

			if (_cancellationTokenSource != null)
			{
				_cancellationTokenSource.Cancel();

				_queueProcessorTerminated?.WaitOne();
			}

			_cancellationTokenSource?.Dispose();
			_cancellationTokenSource = null;

			_queueProcessorTerminated?.Dispose();
			_queueProcessorTerminated = null;

			_queueProcessorThread = null;
			
			_pendingMessages?.Dispose();
			_pendingMessages = null;
		}

		private void QueueProcessor()
		{
			try
			{
				// Holds the message across iterations: non-null after a pass means it still needs
				// writing, and null means it was handled.
				MqMessage message = null;
				while (true)
				{
					try
					{
						TakeNextMessage(ref message);

						_mq.Add(message);

						MessageHandled(ref message);
					}
					catch (Exception exception) when (exception.IsNot<ThreadAbortException>() && exception.IsNot<OperationCanceledException>())
					{
						// A connection failure keeps the message for a retry; any other failure
						// logs the message and discards it.
						if (exception is DatabaseConnectionException)
						{
							_log.Warn("Could not add message to message queue due to problems with QSMQ database connection; resetting message state to pending add..");
						}
						else
						{
							string messageData = message != null 
								? Format.AsInvariant($" [messageid={message.MessageId},messagetype={message.MessageType},target={message.Target},topic={message.Topic}]")
								: string.Empty;
							_log.Error(Format.AsInvariant($"Failed to add message to message queue{messageData}"), exception);
							TraceLogMessage("Due to database error, skipped adding", message);
							MessageHandled(ref message);
						}
					}

					// If message is not handled, we cannot connect to the database and need to exit retry-loop, continue waiting for database to come back online
					if (!MessageIsHandled(message))
					{
						int numberOfSkippedMessagesWhileDisconnected = 0;
						// Polls once a second until VerifyConnection succeeds, checking for
						// cancellation on each pass.
						while (!DatabaseAvailable())
						{
							ThrowIfCanceled();

							Thread.Sleep(1000);

							// Throw away old messages when number of pending messages exceeds the maximum allowed
							while (_pendingMessages.Count > MAX_NUMBER_OF_PENDING_MESSAGES)
							{
								ThrowIfCanceled();
								DropNextMessage();
								numberOfSkippedMessagesWhileDisconnected++;
							}
						}

						ThrowIfCanceled();

						// When anything was dropped, the held message is discarded too, which is
						// why the log counts one more: 3 dropped reports 4 skipped.
						if (numberOfSkippedMessagesWhileDisconnected > 0)
						{
							MessageHandled(ref message);
						}

						_log.Info("Connection to QSMQ database restored, resuming to add messages to message queue.." + (numberOfSkippedMessagesWhileDisconnected > 0 ? Format.AsInvariant($" (skipped {numberOfSkippedMessagesWhileDisconnected + 1} messages while disconnected due to internal limit)") : string.Empty));
					}
				}
			}
			catch (OperationCanceledException)
			{
				//Signalled to shutdown, return
			}
			catch (Exception exception) when (exception.IsNot<ThreadAbortException>())
			{
				_log.Fatal(Format.AsInvariant($"{nameof(MqManager)}.{nameof(QueueProcessor)} thread terminated"), exception);
			}
			finally
			{
				_queueProcessorTerminated.Set();
			}
		}
		
		/// <summary>
		/// A held message is retried as it is. Only when none is held does this block on the
		/// collection until a message arrives or the token is cancelled.
		/// </summary>
		private void TakeNextMessage(ref MqMessage message)
		{
			if (message != null)
			{
				TraceLogMessage("[Retry] Adding", message);
				return;
			}
			
			message = _pendingMessages.Take(_cancellationTokenSource.Token);

			TraceLogMessage("Adding", message);
		}

		private void DropNextMessage()
		{
			// Only reached while the count exceeds the cap, so this Take finds a message without
			// waiting.
			MqMessage message = _pendingMessages.Take(_cancellationTokenSource.Token);

			TraceLogMessage("Dropping pending add of", message);
		}
		
		private static void MessageHandled(ref MqMessage message)
		{
			message = null;
		}
		
		private static bool MessageIsHandled(MqMessage message)
		{
			return message == null;
		}

		private void ThrowIfCanceled()
		{
			if (Canceled)
			{
				throw new OperationCanceledException();
			}
		}
		
		private bool DatabaseAvailable()
		{
			return _mq.VerifyConnection();
		}
		
		private void TraceLogMessage(string action, MqMessage message)
		{
			// Skips serialization entirely when message-queue tracing is off.
			if (!_traceLogger.IsActive(TraceLogFacility.MessageQueue))
			{
				return;
			}
			_traceLogger.Info(_log, TraceLogFacility.MessageQueue, Format.AsInvariant($"{action} message {Serialize(message)}"));
		}
		
		private static string Serialize<T>(T obj)
		{
			return ContentTypeSerializers.JSON.Serialize(obj, _serializerSettings);
		}
	}
}
