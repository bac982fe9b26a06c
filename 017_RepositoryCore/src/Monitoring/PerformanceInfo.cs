/*
 * Exposes a set of named long counters: every counter from the shared pool, plus machine and
 * process CPU, thread, handle and working-set readings for the current process. Each value is
 * computed by its delegate only when GetValue is called, so readings are live. The two CPU
 * readings depend on Windows performance counters created in Initialize. Before Initialize
 * succeeds those delegates find null counters and return 0. Dispose releases the two counters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using Repository.Core.Exceptions;
using Garvovex.Sense.Common.Monitoring;

using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Monitoring
{
    [UsedImplicitly]
    public class PerformanceInfo : IPerformanceInfo, IDisposable
    {
        public PerformanceInfo(ICommonPerformanceCounterPool commonPerformanceCounterPool)
        {
            // Keys are the pool names turned into strings, and each delegate calls the pool at
            // read time. ToDictionary throws if two pool names produce the same string.
            _counters = commonPerformanceCounterPool.CounterNames.ToDictionary(name => name.ToString(),
                name => (Func<long>)(() => commonPerformanceCounterPool.Get(name)));

            // Add throws ArgumentException if a pool counter already uses one of these key names.
            _counters.Add("Machine_ProcessorTimePercent", () => (long)Math.Round(_totalCpuPerformanceCounter?.NextValue() ?? 0));
            _counters.Add("Repository_ProcessorTimePercent",
                () => (long)Math.Round((_processCpuPerformanceCounter?.NextValue() ?? 0) / Environment.ProcessorCount));
            _counters.Add("Repository_ThreadCount", () => Process.GetCurrentProcess().Threads.Count);
            _counters.Add("Repository_HandleCount", () => Process.GetCurrentProcess().HandleCount);
            _counters.Add("Repository_WorkingSetMemory", () => Process.GetCurrentProcess().WorkingSet64);
        }

        public void Initialize()
        {
            // Repeated calls after a success do nothing, so the counters are created at most once.
            // A failed attempt leaves the flag false, so the next call tries again.
            if (!_initialized)
            {
                try
                {
                    _totalCpuPerformanceCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total", true);
                    _processCpuPerformanceCounter = new PerformanceCounter("Process", "% Processor Time", "Repository", true);
                    _initialized = true;
                }
                catch (Exception e)
                {
                    // Any failure while creating either counter is rethrown as this exception,
                    // with the original as its inner exception.
                    throw new PerformanceCounterInitializationException(
                        "Failed to initialize usage of Windows Performance Counters. Make sure that performance counters are enabled or try rebuilding them with \"lodctr /R\"",
                        e);
                }
            }
        }

        /// <summary>
        /// The keys are sorted again on each enumeration, using the default string comparer.
        /// </summary>
        public IEnumerable<string> CounterNames => _counters.Keys.OrderBy(x => x);

        public long GetValue(string counterName)
        {
            try
            {
                // An unknown name yields 0 instead of throwing. Only exceptions thrown by a
                // counter delegate are wrapped.
                return _counters.TryGetValue(counterName, out var counter) ? counter() : 0;
            }
            catch (Exception e)
            {
                throw new PerformanceValueException(Format.AsInvariant($"Failed to get value for {counterName}."), e);
            }
        }

        #region IDisposable Implementation
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit Dispose path releases the counters. A second call returns here at
            // once.
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;

            _totalCpuPerformanceCounter?.Dispose();
            _processCpuPerformanceCounter?.Dispose();
        }
        #endregion

        private PerformanceCounter _totalCpuPerformanceCounter;
        private PerformanceCounter _processCpuPerformanceCounter;
        private readonly IDictionary<string, Func<long>> _counters;

        private bool _initialized;
        private bool _disposed;
    }
}
