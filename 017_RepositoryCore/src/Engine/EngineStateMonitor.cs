/*
 * Tracks the engine service state of the local node and raises StateChanged when it changes. Start
 * registers for ServiceStatus change notifications and then reads the current state. Each later
 * notification about an engine ServiceStatus re-reads the state, and the event fires only when the
 * new value differs from the cached _engineState. Stop unregisters the handler and clears
 * _isStarted, so a notification that still arrives afterwards does nothing.
 */
using System;
using System.Diagnostics;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Notification;
using Repository.Core.Security;
using Repository.Core.Status;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Engine {
  public class EngineStateMonitor : IEngineStateMonitor {
    private readonly ISecurityWorkScope _securityWorkScope;
    private readonly IChangeMonitor _changeMonitor;
    private readonly ISystemInformation _systemInformation;
    /// <summary>
    /// Starts as Stopped, so a Start that finds the engine stopped raises no event.
    /// </summary>
    private ServiceStateEnum _engineState = ServiceStateEnum.Stopped;
    private bool _isStarted;

    public EngineStateMonitor(IQSLogManager logManager, ISecurityWorkScope securityWorkScope, IChangeMonitor changeMonitor, ISystemInformation systemInformation) {
      Log = logManager.GetLogger(Facility.Client, GetType());
      _securityWorkScope = securityWorkScope;
      _changeMonitor = changeMonitor;
      _systemInformation = systemInformation;
    }

    private IQSLog Log { get; }

    public event EventHandler<EngineStateMonitorEventArgs> StateChanged;

    public ServiceStateEnum EngineState {
      get { return _engineState; }
    }

    public void Start() {
      // Repeated Start calls return here, so the handler is registered at most once per Start/Stop
      // cycle.
      if (_isStarted) {
        return;
      }
      _isStarted = true;
      // This will guarantee that we are connected to the NodeCommunication service
      _changeMonitor.RegisterEntityChangedEventHandler(new[] {typeof(ServiceStatus)}, ChangeMonitor_EntityChanged);
      var newEngineState = GetEngineState();
      if (newEngineState == EngineState) {
        return;
      }
      _engineState = newEngineState;
      RaiseStateChangedEvent();
    }

    public void Stop() {
      _changeMonitor.UnRegisterEntityChangedEventHandler(new[] {typeof(ServiceStatus)}, ChangeMonitor_EntityChanged);
      _isStarted = false;
    }
    
    private ServiceStateEnum GetEngineState(){
      var serverNodeConfigurationId = _systemInformation.LocalNode.ID;
      // Reads the state for the local node's ID and the Engine service type through WorkDisabled
      // on the security work scope.
      return _securityWorkScope.WorkDisabled((IServiceStatusManager serviceStatusManager) => serviceStatusManager.GetState(serverNodeConfigurationId, ServiceTypeEnum.Engine));
    }

    private void RaiseStateChangedEvent() {
      var eventArg = new EngineStateMonitorEventArgs(EngineState);
      StateChanged.SafeInvoke(this, eventArg);
    }

    private void ChangeMonitor_EntityChanged(object sender, EntityChangedEventArgs e) {
      if (!_isStarted) {
        return;
      }
      try {
        if (e.ChangeInfo.EntityType == typeof(ServiceStatus)) {
          ServiceTypeEnum value;
          // When the change info lacks the service type, it is loaded from the ServiceStatus
          // repository by the changed entity's ID; the break only stops an attached debugger.
          if (!e.ChangeInfo.TryGetEntityPropertyValue(ChangeInfo.PropertyNames.ServiceStatus_ServiceType, out value)) {
            if (Debugger.IsAttached) {
              Debugger.Break();
            }
            value = _securityWorkScope.WorkDisabled((IModelRepository<ServiceStatus> repository) => repository.Get(e.ChangeInfo.EntityID).ServiceType);
          }
          if (value == ServiceTypeEnum.Engine) {
            var newEngineState = GetEngineState();
            if (newEngineState == EngineState) {
              return;
            }
            _engineState = newEngineState;
            RaiseStateChangedEvent();
          }
        }
      } catch (Exception ex) {
        // Failures are logged and swallowed, so the exception does not leave the handler and the
        // cached state stays as it was.
        Log.Error("Failed getting engine service state", ex);
      }
    }
  }
}
