/*
 * Creates the cleaning agents, registers them with the trigger agent manager, and rebuilds them
 * when settings change. Start registers three agents: a common entity agent using
 * settings-provider thresholds, and an in-memory agent on a fixed 360-minute interval. The third,
 * registered only when the node enables it, is an entity agent for ExecutionResultDetail and
 * ExecutionResult using node-level thresholds. Each agent ID returned by the manager is recorded.
 * Stop unregisters the recorded IDs, and OnSettingsChanged calls Stop and then Start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using Garvovex.Sense.Common.Triggers;
using Garvovex.Sense.Logging;
using Repository.Core.Agent.Actions;

// ReSharper disable ExplicitCallerInfoArgument
namespace Repository.Core.Agent.Subscribers
{
    public class CleaningAgentSubscriber : Loggable, ICleaningAgentSubscriber
    {
        private readonly ITriggerAgentManager _triggerAgentManager;
        private readonly ITriggerAgentFactory _triggerAgentFactory;
        private readonly Settings.ISettingsProvider _settingsProvider;
        private readonly INodeStaticInfo _nodeStaticInfo;
        /// <summary>
        /// Start adds to this list; Stop does not remove entries from it.
        /// </summary>
        private readonly List<Guid> _registeredCleaningAgents = new List<Guid>();
        /// <summary>
        /// Keeps the SettingsChanged handler from being attached more than once across repeated
        /// Start calls.
        /// </summary>
        private bool _subscriptionSetup;

        public CleaningAgentSubscriber(
            ITriggerAgentManager triggerAgentManager,
            ITriggerAgentFactory triggerAgentFactory,
            Settings.ISettingsProvider settingsProvider,
            INodeStaticInfo nodeStaticInfo,
            IQSLogManager logManager) :
                base(Facility.RepTriggerAgent, logManager)
        {
            _triggerAgentManager = triggerAgentManager;
            _triggerAgentFactory = triggerAgentFactory;
            _settingsProvider = settingsProvider;
            _nodeStaticInfo = nodeStaticInfo;
        }

        /// <summary>
        /// Read from the provider on each access, so it follows current settings.
        /// </summary>
        private double InMemoryCleaningThreshold =>
            _settingsProvider.GetOrSystemDefault(x => x.CleaningAgent.InMemoryCleaningThreshold);
        
        /// <summary>
        /// A fixed interval that is not read from settings.
        /// </summary>
        private int InMemoryCleaningInterval => 360;

        public void Start()
        {
            try
            {
                // Item1 is the day threshold, Item2 the type names, Item3 the trigger, and Item4
                // the interval in minutes (used only for logging).
                var agentSettings = GetCommonSettings();

                var cleaningAgent = _triggerAgentFactory.CreateEntityCleaningAgent(agentSettings.Item1, agentSettings.Item2, agentSettings.Item3);
                _registeredCleaningAgents.Add(_triggerAgentManager.RegisterAgent(cleaningAgent));
                Log.Info(string.Format(CultureInfo.InvariantCulture, "Common entity cleaning agent created. Interval (minutes) {0}, hard delete select records older than {1} day(s)", agentSettings.Item4, agentSettings.Item1));

                // The threshold property is read again for the log line below, so both reads query
                // the provider separately.
                var inMemoryCleaningAgent = _triggerAgentFactory.CreateInMemoryCleaningAgent(InMemoryCleaningThreshold, CreateIntervalTrigger(TimeSpan.FromMinutes(InMemoryCleaningInterval)));            
                _registeredCleaningAgents.Add(_triggerAgentManager.RegisterAgent(inMemoryCleaningAgent));
                Log.Info(string.Format(CultureInfo.InvariantCulture, "In memory cleaning agent created. Interval (minutes) {0}, records in cache older than {1} minute(s) deleted", InMemoryCleaningInterval, InMemoryCleaningThreshold));
                
                // The execution-result agent uses node static info rather than the settings
                // provider, so settings changes do not alter its thresholds.
                if (_nodeStaticInfo.RunExecutionResultsTriggeredCleaningAgent)
                {
                    var executionResultAgentSettings = GetExecutionResultSettings();

                    var executionResultCleaningAgent =
                        _triggerAgentFactory.CreateEntityCleaningAgent(executionResultAgentSettings.Item1,
                            executionResultAgentSettings.Item2, executionResultAgentSettings.Item3);
                    _registeredCleaningAgents.Add(_triggerAgentManager.RegisterAgent(executionResultCleaningAgent));
                    Log.Info(string.Format(CultureInfo.InvariantCulture,
                        "ExecutionResult cleaning agent created. Interval (minutes) {0}, hard delete select records older than {1} day(s)", executionResultAgentSettings.Item4, executionResultAgentSettings.Item1));
                }
            }
            finally
            {
                // Attaching the handler in finally means settings changes can still rebuild the
                // agents even if creating an agent threw.
                if (!_subscriptionSetup)
                {
                    _settingsProvider.SettingsChanged += OnSettingsChanged;
                    _subscriptionSetup = true;
                }
            }
        }

        public void Stop()
        {
            // Unregisters every ID recorded so far, in the order they were added.
            _registeredCleaningAgents.ForEach(_triggerAgentManager.UnregisterAgent);
        }

        private Tuple<double, IEnumerable<string>, ITrigger, int> GetCommonSettings()
        {
            var hardDeleteDays = _settingsProvider.GetOrSystemDefault(x => x.CleaningAgent.DatabaseCleaningThreshold);

            // The common agent is given an empty list of type names.
            var types = new List<string>();

            var cleaningInterval = _settingsProvider.GetOrSystemDefault(x => x.CleaningAgent.CleaningInterval);

            // The interval is in minutes; a value of 1440 fires once a day.
            return new Tuple<double, IEnumerable<string>, ITrigger, int>(hardDeleteDays, types, CreateIntervalTrigger(TimeSpan.FromMinutes(cleaningInterval)), cleaningInterval);
        }
        
        private Tuple<double, IEnumerable<string>, ITrigger, int> GetExecutionResultSettings()
        {
            var hardDeleteDays = _nodeStaticInfo.ExecutionResultsDatabaseCleaningThresholdInDays;

            // nameof gives the bare class names used to look up model types by Name.
            var types = new List<string>
            {
                nameof(Domain.Model.ExecutionResultDetail),
                nameof(Domain.Model.ExecutionResult)
            };

            var cleaningInterval = _nodeStaticInfo.ExecutionResultsCleaningAgentIntervalInMinutes;

            return new Tuple<double, IEnumerable<string>, ITrigger, int>(hardDeleteDays, types, CreateIntervalTrigger(TimeSpan.FromMinutes(cleaningInterval)), cleaningInterval);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Will be disposed by TriggerAgentManager when this agent is unregistered.")]
        private IntervalTrigger CreateIntervalTrigger(TimeSpan interval)
        {
            // CancellationToken.None means the trigger is not stopped by a token; it is stopped
            // through the manager.
            return new IntervalTrigger(CancellationToken.None, LogManager)
            {
                Interval = interval
            };
        }

        /// <summary>
        /// Start does not attach this handler again, because _subscriptionSetup is already true.
        /// </summary>
        private void OnSettingsChanged(object sender, EventArgs e)
        {
            Log.Info("Settings changed for cleaning agent. Recreating cleaning agent(s)");

            Stop();
            Start();

            Log.Info("Finished recreating cleaning agent(s)");
        }
    }
}
