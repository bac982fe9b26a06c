/*
 * Maintains one number-of-items performance counter per root model class in a single category, and
 * lets callers adjust or set the count for a model type. The dictionary is built in the
 * constructor, keyed by type and named after the type's Name; CreatePerformanceCounters registers
 * the category with all counters and initializes each. Any setup or update failure sets a flag
 * that turns every later update into a silent no-op.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Garvovex.Sense.Common.Monitoring;
using Garvovex.Sense.Logging;
using Repository.Domain;
using Repository.Domain.Model;

namespace Repository.Core.Monitoring
{
    internal class EntityPerformanceCounterPool : AbstractPerformanceCounterPool, IEntityPerformanceCounterPool
    {
        private const string CATEGORY_NAME = "Garvovex Sense Repository Service - Entities";
        private const string CATEGORY_HELP = "Performance Counters for monitoring entities.";

        private readonly Dictionary<Type, IPerformanceCounter> _counters;
        private bool _disableCounters;

        public EntityPerformanceCounterPool(IQSLogManager logManager)
            : base(logManager)
        {
            // ToDictionary throws if RootModelClasses lists the same type twice.
            _counters = ModelRegistry.RootModelClasses.ToDictionary(modelType => modelType,
                modelType => (IPerformanceCounter) new NumberOfItemsPerformanceCounter(CATEGORY_NAME, modelType.Name));
        }

        public void CreatePerformanceCounters()
        {
            try
            {
                // The category must exist with all counters before any counter is initialized; an
                // exception at either step disables updates for the pool's lifetime.
                CategoryAndCountersSetup(CATEGORY_NAME, CATEGORY_HELP, _counters.Values.ToList());

                foreach (var performanceCounter in _counters.Values)
                {
                    performanceCounter.Init();
                }
            }
            catch (Exception ex)
            {
                _disableCounters = true;
                Log.Warn("Could not setup entity performance counters", ex);
            }
        }

        public void RemovePerformanceCounters()
        {
            try
            {
                DeleteCategory(CATEGORY_NAME);
            }
            catch (Exception ex)
            {
                Log.Warn("Could not delete entity performance counters", ex);
            }
        }

        public void IncrementCount(Type modelType, int incrementBy = 1)
        {
            if (_disableCounters) return;

            try
            {
                // Types outside RootModelClasses are ignored rather than treated as an error.
                if (_counters.ContainsKey(modelType)) 
                    _counters[modelType].IncrementBy(incrementBy);
            }
            catch (Exception ex)
            {
                // The first failure disables all further increments, decrements and sets, so only
                // one warning is logged; a failing counter for one type also stops updates for
                // every other type.
                _disableCounters = true;
                Log.Warn(
                    String.Format(CultureInfo.InvariantCulture,
                        "Could not update performance counter {0}. Suppressing additional messages",
                        modelType.Name), ex);
            }
        }

        public void DecrementCount(Type modelType, int decrementBy = 1)
        {
            if (_disableCounters) return;

            try
            {
                // Same lookup and disable-on-failure rules as IncrementCount.
                if (_counters.ContainsKey(modelType))
                    _counters[modelType].DecrementBy(decrementBy);
            }
            catch (Exception ex)
            {
                _disableCounters = true;
                Log.Warn(
                    String.Format(CultureInfo.InvariantCulture,
                        "Could not update performance counter {0}. Suppressing additional messages",
                        modelType.Name), ex);
            }
        }

        public void SetCount(Type modelType, long value)
        {
            if (_disableCounters) return;

            try
            {
                // Update replaces the count outright, unlike the relative increment and decrement
                // above.
                if (_counters.ContainsKey(modelType))
                    _counters[modelType].Update(value);
            }
            catch (Exception ex)
            {
                _disableCounters = true;
                Log.Warn(
                    String.Format(CultureInfo.InvariantCulture,
                        "Could not update performance counter {0}. Suppressing additional messages",
                        modelType.Name), ex);
            }
        }
    }
}
