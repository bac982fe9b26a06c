/*
 * Fetches a REST resource by polling. An IntervalTrigger runs one GET attempt per tick until a
 * response comes back with status 200 OK or the attempt limit is passed. The result is delivered
 * through a TaskCompletionSource, and Fetch simply blocks on FetchAsync. The cancellation token
 * source is shared by the trigger and every attempt: whichever attempt finishes the fetch cancels
 * it. Failed attempts are only reported to the callback along with their attempt number, and the
 * next tick tries again.
 */
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Common.Triggers;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Repository.Core.Util
{
    public class RestFetcher : IRestFetcher
    {
        /// <summary>
        /// Used whenever the caller leaves interval at its default value.
        /// </summary>
        public static readonly int DEFAULT_INTERVAL_SECONDS = 2;
        private static readonly TimeSpan _defaultInterval = TimeSpan.FromSeconds(DEFAULT_INTERVAL_SECONDS);

        private readonly IBaseRESTClientFactory _restClientFactory;
        private readonly IQSLogManager _logManager;

        public RestFetcher(IBaseRESTClientFactory restClientFactory, IQSLogManager logManager)
        {
            _restClientFactory = restClientFactory;
            _logManager = logManager;
        }

        /// <summary>
        /// Blocks the calling thread. Because it uses Wait, an exception from the task reaches the
        /// caller wrapped in an AggregateException. The result is null once the attempt limit has
        /// been passed.
        /// </summary>
        public string Fetch(
            Uri uri
            , string uriSuffix
            , int maxNumberOfTries = 0
            , TimeSpan interval = default
            , CancellationTokenSource cancellationTokenSource = null
            , Action<int, Exception> onFetchException = null)
        {
            var task = FetchAsync(
                uri
                , uriSuffix
                , maxNumberOfTries
                , interval
                , cancellationTokenSource
                , onFetchException);

            task.Wait();

            return task.Result;
        }

        public Task<string> FetchAsync(
            Uri uri
            , string uriSuffix
            , int maxNumberOfTries = 0
            , TimeSpan interval = default
            , CancellationTokenSource cancellationTokenSource = null
            , Action<int, Exception> onFetchException = null)
        {
            var restClient = _restClientFactory.Create(uri);

            var attemptNumber = 0;
            // Only a token source created here is disposed afterwards; a source the caller
            // supplied stays the caller's to manage.
            var disposeCancellationTokenSource = false;

            if (cancellationTokenSource == null)
            {
                cancellationTokenSource = new CancellationTokenSource();

                disposeCancellationTokenSource = true;
            }

            var taskCompletionSource = new TaskCompletionSource<string>();

            var intervalTrigger = new IntervalTrigger(cancellationTokenSource.Token, _logManager);

            // attemptNumber is captured by the closure and increased before each call, so the
            // first attempt is numbered 1.
            intervalTrigger.RegisterAction(() =>
            {
                FetchResponse(
                    restClient
                    , uriSuffix
                    , maxNumberOfTries
                    , ++attemptNumber
                    , cancellationTokenSource
                    , taskCompletionSource
                    , onFetchException);
            });

            // default(TimeSpan) is zero, so an explicit zero interval cannot be requested; it also
            // becomes 2 seconds.
            interval = interval == default ? _defaultInterval : interval;

            intervalTrigger.Interval = interval;

            // When the task completes, the continuation disposes the trigger and, if this method
            // created it, the token source.
            return taskCompletionSource.Task.Finally(() =>
            {
                intervalTrigger.SafeDispose();

                if (disposeCancellationTokenSource)
                {
                    cancellationTokenSource.SafeDispose();
                }
            });
        }

        private static void FetchResponse(
            IBaseRESTClient restClient
            , string uriSuffix
            , int maxNumberOfTries
            , int attemptNumber
            , CancellationTokenSource cancellationTokenSource
            , TaskCompletionSource<string> taskCompletionSource
            , Action<int, Exception> onFetchException = null)
        {
            // A limit of zero or less means there is no limit. For example, with maxNumberOfTries
            // 3, attempts 1 to 3 send requests; attempt 4 is greater than 3, so it cancels and
            // completes the task with null.
            if (attemptNumber > maxNumberOfTries && maxNumberOfTries > 0)
            {
                cancellationTokenSource.Cancel();
                taskCompletionSource.TrySetResult(null);

                return;
            }

            try
            {
                restClient.GetAsync(
                    uriSuffix
                    , response =>
                    {
                        // Responses that are null or not 200 are ignored without any callback, and
                        // the next tick simply retries.
                        if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            // Cancelling first signals the trigger that the fetch is done. If
                            // replies overlap, TrySetResult lets only the first one set the
                            // result.
                            cancellationTokenSource.Cancel();

                            string fetchedResponseString = response.GotString ? response.ResponseString : ConsumeStream(response.ResponseStream);

                            taskCompletionSource.TrySetResult(fetchedResponseString);
                        }
                    }
                    , exception =>
                    {
                        // Reports errors raised asynchronously by the client; errors thrown
                        // synchronously while starting the call are caught below.
                        onFetchException?.Invoke(attemptNumber, exception);
                    });
            }
            catch (Exception exception)
            {
                onFetchException?.Invoke(attemptNumber, exception);
            }
        }

        /// <summary>
        /// Returns null for a null stream or a failed read. Disposing the reader also disposes the
        /// response stream.
        /// </summary>
        private static string ConsumeStream(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }

            using (var sr = new StreamReader(stream))
            {
                try
                {
                    var content = sr.ReadToEnd();

                    return content;

                }
                catch
                {
                    //ignored
                }
            }
            return null;
        }
    }
}
