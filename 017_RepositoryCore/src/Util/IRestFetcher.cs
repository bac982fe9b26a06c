/*
 * Declares blocking and task-based ways to fetch text from a URI plus a suffix, with an optional
 * number of tries, an interval, a cancellation source and an exception callback.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Repository.Core.Util
{
    public interface IRestFetcher
    {
        /// <summary>
        /// Every option defaults to zero, a zero interval or null.
        /// </summary>
        string Fetch(Uri uri, string uriSuffix, int maxNumberOfTries = 0, TimeSpan interval = default(TimeSpan), CancellationTokenSource cancellationTokenSource = null, Action<int, Exception> onFetchException = null);
        Task<string> FetchAsync(Uri uri, string uriSuffix, int maxNumberOfTries = 0, TimeSpan interval = default(TimeSpan), CancellationTokenSource cancellationTokenSource = null, Action<int, Exception> onFetchException = null);
    }
}
