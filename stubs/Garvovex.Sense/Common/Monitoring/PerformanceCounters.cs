// Stand-in for the maker's Garvovex.Sense.Common.Monitoring performance counters. Windows performance counter
// categories do not exist under Mono, so the counters are kept in process: a pool sets up its counters by
// category, each counter holds a value that is raised, lowered or set, and the common pool hands out the
// values of the service-wide counters by name.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Garvovex.Sense.Logging;

namespace Garvovex.Sense.Common.Monitoring
{
    public interface IPerformanceCounter
    {
        string CategoryName { get; }
        string CounterName { get; }
        long Value { get; }
        void Init();
        void IncrementBy(long value);
        void DecrementBy(long value);
        void Update(long value);
    }

    /// <summary>A counter of a number of items.</summary>
    public class NumberOfItemsPerformanceCounter : IPerformanceCounter
    {
        private long _value;

        public NumberOfItemsPerformanceCounter(string categoryName, string counterName)
        {
            CategoryName = categoryName;
            CounterName = counterName;
        }

        public string CategoryName { get; }
        public string CounterName { get; }
        public long Value => Interlocked.Read(ref _value);
        public void Init() => Interlocked.Exchange(ref _value, 0);
        public void IncrementBy(long value) => Interlocked.Add(ref _value, value);
        public void DecrementBy(long value) => Interlocked.Add(ref _value, -value);
        public void Update(long value) => Interlocked.Exchange(ref _value, value);
    }

    public abstract class AbstractPerformanceCounterPool
    {
        private static readonly ConcurrentDictionary<string, IList<IPerformanceCounter>> _categories = new ConcurrentDictionary<string, IList<IPerformanceCounter>>();

        protected AbstractPerformanceCounterPool(IQSLogManager logManager)
        {
            Log = logManager?.GetLogger(Facility.Performance, GetType());
        }

        protected IQSLog Log { get; }

        protected void CategoryAndCountersSetup(string categoryName, string categoryHelp, IList<IPerformanceCounter> counters)
        {
            _categories[categoryName] = counters;
        }

        protected void DeleteCategory(string categoryName)
        {
            _categories.TryRemove(categoryName, out _);
        }

        protected static IEnumerable<IPerformanceCounter> GetCounters(string categoryName)
        {
            return _categories.TryGetValue(categoryName, out var counters) ? counters : Enumerable.Empty<IPerformanceCounter>();
        }
    }

    /// <summary>The service-wide counters (requests served, failed requests, open sessions ...).</summary>
    public interface ICommonPerformanceCounterPool
    {
        IEnumerable<string> CounterNames { get; }
        long Get(string counterName);
        void IncrementCount(string counterName, long incrementBy = 1);
        void CreatePerformanceCounters();
        void RemovePerformanceCounters();
    }

    public class CommonPerformanceCounterPool : AbstractPerformanceCounterPool, ICommonPerformanceCounterPool
    {
        public const string CategoryName = "Garvovex Sense Service";

        private readonly ConcurrentDictionary<string, IPerformanceCounter> _counters = new ConcurrentDictionary<string, IPerformanceCounter>();

        /// <summary>The pool of the named service; it takes no log manager, which is built on the counters.</summary>
        public CommonPerformanceCounterPool(string serviceName) : base(null)
        {
            ServiceName = serviceName;
        }

        public string ServiceName { get; }

        public IEnumerable<string> CounterNames => _counters.Keys.OrderBy(name => name).ToList();

        public long Get(string counterName) => _counters.TryGetValue(counterName, out var counter) ? counter.Value : 0;

        public void IncrementCount(string counterName, long incrementBy = 1)
        {
            _counters.GetOrAdd(counterName, name => new NumberOfItemsPerformanceCounter(CategoryName, name)).IncrementBy(incrementBy);
        }

        public void CreatePerformanceCounters()
        {
            CategoryAndCountersSetup(CategoryName, "Counters of the service.", _counters.Values.ToList());
        }

        public void RemovePerformanceCounters()
        {
            DeleteCategory(CategoryName);
        }
    }
}
