namespace Repository.Core.DataCollection
{
  using System;
  using System.Linq;
  using Garvovex.Sense.Common.Configuration;
  using Garvovex.Sense.Logging;
  using global::Repository.Core.BackgroundWork;
  using global::Repository.Core.Repository.Notification;
  using global::Repository.Core.Security;
  using global::Repository.Domain.Model;
  using global::Repository.Domain.Repository.Common;

  /// <summary>
  /// Watches the service cluster's data collection setting. When it is turned on while the
  /// service runs, the data collection sender is scheduled, as DataCollectionSetup does at start.
  /// </summary>
  public sealed class DataCollectionOtpInMonitor : IDataCollectionOtpInMonitor
  {
    /// <summary>
    /// Both types are watched because the flag can change through the cluster or through its
    /// settings.
    /// </summary>
    private static readonly Type[] _watchedTypes = { typeof(ServiceCluster), typeof(ServiceClusterSettings) };

    private readonly IChangeMonitor _changeMonitor;
    private readonly ISecurityWorkScope _securityWorkScope;
    private readonly Func<IDataCollectionSender> _dataCollectionSenderProvider;
    private readonly IBackgroundWorkManager _backgroundWorkManager;
    private readonly INodeConfig _nodeConfig;
    private readonly IQSLog _systemLog;
    private readonly object _lock = new object();
    /// <summary>
    /// Last value seen; used to catch the off-to-on change only.
    /// </summary>
    private bool _dataCollection;
    private bool _started;

    public DataCollectionOtpInMonitor(IChangeMonitor changeMonitor, ISecurityWorkScope securityWorkScope, Func<IDataCollectionSender> dataCollectionSenderProvider,
      IBackgroundWorkManager backgroundWorkManager, INodeConfig nodeConfig, IQSLogManager logManager)
    {
      _changeMonitor = changeMonitor;
      _securityWorkScope = securityWorkScope;
      _dataCollectionSenderProvider = dataCollectionSenderProvider;
      _backgroundWorkManager = backgroundWorkManager;
      _nodeConfig = nodeConfig;
      _systemLog = logManager.GetLogger(Facility.Server, GetType());
    }

    public void Start()
    {
      lock (_lock)
      {
        // A second Start would register the handler twice.
        if (_started)
          return;

        // Read before registering, so the first event compares with the value at start and a
        // setting already on schedules nothing.
        _dataCollection = ReadDataCollectionSetting();
        _changeMonitor.RegisterEntityChangedEventHandler(_watchedTypes, ChangeMonitor_EntityChanged);
        _started = true;
      }
    }

    public void Stop()
    {
      lock (_lock)
      {
        if (!_started)
          return;

        _changeMonitor.UnRegisterEntityChangedEventHandler(_watchedTypes, ChangeMonitor_EntityChanged);
        _started = false;
      }
    }

    private bool ReadDataCollectionSetting()
    {
      // No cluster or no settings counts as data collection off.
      return _securityWorkScope.WorkElevated((IModelRepository<ServiceCluster> serviceClusterRepository) =>
        serviceClusterRepository.GetAll().FirstOrDefault()?.Settings?.DataCollection ?? false);
    }

    private void ChangeMonitor_EntityChanged(object sender, EntityChangedEventArgs e)
    {
      lock (_lock)
      {
        // Events that come in after Stop are ignored.
        if (!_started)
          return;

        var dataCollection = ReadDataCollectionSetting();
        // Only off-to-on schedules; turning it off unregisters nothing here.
        var optedIn = dataCollection && !_dataCollection;
        _dataCollection = dataCollection;
        if (!optedIn)
          return;
      }

      // Runs outside the lock; each new opt-in registers a further sender from the provider.
      _systemLog.Info("Data collection turned on, scheduling the data collection sender");
      _backgroundWorkManager.Register(_dataCollectionSenderProvider(), BackgroundWorkSchedule.Periodic(TimeSpan.Zero, _nodeConfig.AppConfig.DataCollectionSenderInterval), BackgroundWorkPriority.Background);
    }
  }
}
