/*
 * Keeps a lock-guarded cache that pairs each connector with the user directory model it was set up
 * from, keyed by directory ID. Add and Get both go through TrySetupUserDirectory. For an ID
 * already cached, it copies status from the cached model; otherwise it creates the connector
 * through the connector factory, applies the stored settings, runs its setup, and records the
 * outcome and any error on the model. Update replaces an entry by deleting and re-adding it when
 * its settings changed, and Delete removes one and settles name conflicts among the rest. Reload
 * empties the cache, runs the reload worker in the work scope, and then disposes the connectors it
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Autofac;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Ioc.Attributes;
using Garvovex.Sense.Common.Localization;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Domain.Model;
using Repository.Localization;

namespace Repository.Users.Factories
{
  [IoCSingleton]
  public sealed class UserDirectoryFactory : IUserDirectoryFactory, IDisposable
  {
    private readonly IQSLog _userSyncLog;
    private readonly Support.IUserDirectorySettingTools _settingTools;
    private readonly IWorkScope _workScope;
    private readonly IUserDirectoryConnectorFactory _udcFactory;

    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "It is disposed in this method via SafeDispose, which isn't recognized by Microstoft code analysis", MessageId = "_allConnectors")]
    public void Dispose()
    {
      _allConnectors.SafeDispose();
    }

    /// <summary>
    /// Each tuple holds the connector and the same model object that was passed to setup. Status
    /// fields written to that object after insertion are therefore seen by later lookups and by the
    /// validity filter.
    /// </summary>
    private readonly SafeContainer<IDictionary<Guid, Tuple<IUserDirectoryConnector, Domain.Model.UserDirectory>>> _allConnectors;

    /// <summary>
    /// All four dependencies are required, and a null one throws before any state is built. The
    /// container is given SupportsRecursion, so the same thread may re-enter its lock.
    /// </summary>
    public UserDirectoryFactory(IQSLogManager logManager, IUserDirectoryConnectorFactory udcFactory, Support.IUserDirectorySettingTools settingTools, IWorkScope workScope)
    {
      if (logManager == null) throw new ArgumentNullException("logManager");
      if (udcFactory == null) throw new ArgumentNullException("udcFactory");
      if (settingTools == null) throw new ArgumentNullException("settingTools");
      if (workScope == null) throw new ArgumentNullException("workScope");

      _userSyncLog = logManager.GetLogger(Facility.UserDirectoryConnector, _declaringType);
      _udcFactory = udcFactory;
      _settingTools = settingTools;
      _workScope = workScope;

      _allConnectors =
        new SafeContainer<IDictionary<Guid, Tuple<IUserDirectoryConnector, Domain.Model.UserDirectory>>>(
          new Dictionary<Guid, Tuple<IUserDirectoryConnector, Domain.Model.UserDirectory>>(),
          System.Threading.LockRecursionPolicy.SupportsRecursion);
    }

    public void ReloadUserDirectories()
    {
      // Snapshots every cached connector and empties the cache in one write operation, so no
      // lookup sees a half-cleared cache.
      var enbdisposeLater = _allConnectors.ReadWriteOp(
        conns =>
        {
          var enbreturn = new List<IUserDirectoryConnector>(conns.Select(
            kv => kv.Value.Item1
            ));
          conns.Clear();
          return enbreturn;
        });

      // The reload worker runs only once the cache is empty. The dropped connectors are disposed
      // afterwards, outside the lock, and a failing Dispose is logged rather than aborting the
      // reload.
      _workScope.Work<IUserDirectoryFactoryReloadWorker>(work => work.ReloadUserDirectories());

      SafeDispose(enbdisposeLater.ToArray());
    }

    public IDictionary<Guid, IUserDirectoryConnector> GetValidUserDirectories(params Guid[] userDirectoryIds)
    {
      return GetUserDirectories(true, userDirectoryIds);
    }

    public IDictionary<Guid, IUserDirectoryConnector> GetAllUserDirectories(params Guid[] userDirectoryIds)
    {
      return GetUserDirectories(false, userDirectoryIds);
    }

    public bool TryGetValue(Guid userDirectoryId, out IUserDirectoryConnector udc)
    {
      Tuple<IUserDirectoryConnector, Domain.Model.UserDirectory> internalUdc = null;
      bool rb = _allConnectors.ReadOp(
        conns => conns.TryGetValue(userDirectoryId, out internalUdc));

      // For an absent ID, udc is set to null and false is returned.
      udc = rb ? internalUdc.Item1 : null;

      return rb;
    }

    /// <summary>
    /// An empty ID list means no ID filter, and onlyValid also requires the model's IsValid.
    /// Example: with three cached directories, no IDs and onlyValid false, all three are returned.
    /// The result is a new dictionary built under the read lock, so callers can use it after the
    /// lock is released.
    /// </summary>
    private IDictionary<Guid, IUserDirectoryConnector> GetUserDirectories(bool onlyValid, params Guid[] userDirectoryIds)
    {
      return _allConnectors.ReadOp(
        dict =>
        dict
        .Where(kv => 
          (userDirectoryIds.Length == 0 || kv.Key.In(userDirectoryIds)) &&
          (!onlyValid || kv.Value.Item2.IsValid()))
          .ToDictionary(
            kv => kv.Key,
            kv => kv.Value.Item1
            ));
    }

    public Domain.Model.UserDirectory GetUserDirectory(Domain.Model.UserDirectory userDirectory)
    {
      return TrySetupUserDirectory(userDirectory);
    }

    public Domain.Model.UserDirectory UpdateUserDirectory(Domain.Model.UserDirectory userDirectory)
    {
      IUserDirectoryConnector udcToCompare;
      // Only a directory that is already cached can be replaced, and only when its connector is
      // null or its configuration differs from the new settings. A directory that is not cached,
      // or whose settings are unchanged, is returned as passed in, without any setup.
      if (TryGetValue(userDirectory.ID, out udcToCompare) && (udcToCompare == null || !_settingTools.AreSettingValuesEqual(udcToCompare.GetConfiguration(), userDirectory.Settings)))
      {
        if(udcToCompare == null) _userSyncLog.WarnFormat("External user directory {0} of type {1} was <null>!", userDirectory.ID, userDirectory.Type);
        DeleteUserDirectory(userDirectory.ID);
        return AddUserDirectory(userDirectory);
      }

      return userDirectory;
    }

    public Domain.Model.UserDirectory AddUserDirectory(Domain.Model.UserDirectory userDirectory)
    {
      return TrySetupUserDirectory(userDirectory);
    }

    public void DeleteUserDirectory(Guid deleteId)
    {
      IUserDirectoryConnector removedUdc = null;

      // Removal and the name-conflict pass run in one write operation. The connector is disposed
      // only when the operation returns true, after the lock is released.
      if (_allConnectors.ReadWriteOp(
        conns =>
        {
          if (!conns.ContainsKey(deleteId)) return false;

          var tryRemoved = conns[deleteId];
          if (conns.Remove(deleteId))
          {
            bool sameNameFound = false;
            // A removed directory with a null or empty name triggers no conflict pass.
            if (!string.IsNullOrEmpty(tryRemoved.Item2.UserDirectoryName))
            {
              CultureInfo cultureInfo = null;
              foreach (Domain.Model.UserDirectory currentDbUd in
                new List<Domain.Model.UserDirectory>(
                  conns.Select(kv => kv.Value.Item2)).Where(
                    currentDbUd => SameUdName(currentDbUd, tryRemoved.Item2)))
              {
                // Among the remaining directories that share the removed one's name, the first
                // match is cleared and marked configured. Every later match gets the name-conflict
                // error, because sameNameFound is already true by then.
                SetSameNameStatus(sameNameFound, currentDbUd, ref cultureInfo);
                sameNameFound = true;
              }
            }
            removedUdc = tryRemoved.Item1;
          }

          // True only when a connector was actually removed.
          return removedUdc != null;
        }))
        SafeDispose(removedUdc);
    }

    /// <summary>
    /// Null entries are skipped, and a throwing Dispose is logged as a warning so the remaining
    /// connectors are still disposed.
    /// </summary>
    private void SafeDispose(params IUserDirectoryConnector[] udcs)
    {
      foreach (var udc in udcs)
      {
        try
        {
          if (udc != null)
            udc.Dispose();
        }
        catch (Exception ex)
        {
          LogUdcWarning("Dispose", ex, udc);
        }
      }
    }

    private void LogUdcWarning(string callType, Exception ex, IUserDirectoryConnector udc)
    {
      _userSyncLog.Warn(callType + Support.UserSyncWorkerHelper.TryGetUdcName(udc) + " unsuccessful", ex);
    }

    private Domain.Model.UserDirectory TrySetupUserDirectory(Domain.Model.UserDirectory userDirectory)
    {
      // Fast path: for an ID that is already cached, the cached model's status and name are copied
      // onto the incoming object, which is returned without creating a connector.
      var setupDbUd = _allConnectors.ReadOp(
        conns =>
        {
          if (!conns.ContainsKey(userDirectory.ID))
            return null;

          var storedSetupInfo = conns[userDirectory.ID];
          return storedSetupInfo.Item2;

        });

      if (setupDbUd != null)
      {
        userDirectory.Operational = setupDbUd.Operational;
        userDirectory.OperationalError = setupDbUd.OperationalError;
        userDirectory.Configured = setupDbUd.Configured;
        userDirectory.ConfiguredError = setupDbUd.ConfiguredError;
        userDirectory.UserDirectoryName = setupDbUd.UserDirectoryName;
        return userDirectory;
      }

      CultureInfo cultureInfo = null;
      IUserDirectoryConnector udc = null;
      Guid udId = userDirectory.ID;
      Exception ex = null;
      try
      {
          // Copies the cache for the later name comparison. It also picks up any connector
          // registered for this ID since the check above, and that connector is reused instead of
          // a new one being created.
          var oldUDCs =
            _allConnectors.ReadOp(
              conns =>
              {
                var enbreturn = new Dictionary<Guid, Tuple<IUserDirectoryConnector, Domain.Model.UserDirectory>>(conns);
                if (conns.ContainsKey(udId))
                  udc = conns[udId].Item1;
                return enbreturn;
              }
            );

          // Lists every cached connector's name, each followed by a comma and a space.
          _userSyncLog.Debug(() => string.Format(CultureInfo.InvariantCulture, "External UDCs to compare UDNames and if they are configured: {0}", oldUDCs == null ? "" : string.Concat(oldUDCs.Select(pair => Support.UserSyncWorkerHelper.TryGetUdcName(pair.Value.Item1) + ", "))));

          string udName;
          if (udc == null)
          {
            string fullNameOfType = userDirectory.Type;

            udc = _udcFactory.CreateInstance(fullNameOfType);

            // A null from the connector factory becomes an exception, so it reaches the common
            // error handling below.
            if(udc == null)
              throw new NullReferenceException("Instantiation of UDC of type " + fullNameOfType + " wasn't successful");

            // Duplicate IdName values in the connector's configuration make ToDictionary throw,
            // which is caught here like any other setup failure.
            try
            {
              // Create setting collection of concrete type
              var udcSettingsOfConcreteType= _settingTools.GetSettingsExternal(userDirectory);

              // Set config info on udc
              var setUdcSettingValue = udc.GetConfiguration().ToDictionary(udcs => udcs.IdName);
              foreach (var udcSetting in udcSettingsOfConcreteType)
              {
                string setIdName = udcSetting.IdName;
                // A stored setting that the connector does not expose is only logged, not added.
                if (setUdcSettingValue.ContainsKey(setIdName))
                  setUdcSettingValue[setIdName].Value = udcSetting.Value;
                else
                  _userSyncLog.WarnFormat("Settings inconsistency; tried to set setting <{0}> that doesn't exist among allowed settings!", setIdName);
              }

              // Execute setup of udc
              // A false result and a thrown exception (from the settings too) both end up in ex;
              // a false result sets udName, an exception leaves it null.
              bool setupSuccessful = udc.Setup(UdcLogger);

              udName = udc.UserDirectoryName;
              if (!setupSuccessful)
                ex = new UserSyncException(Localize(ref cultureInfo, () => QRS.repository_user_factories_userdirectoryfactory_setupunsuccessful));
            }
            catch (Exception tryEx)
            {
              udName = null;
              ex = tryEx;
            }
          }
          else
          {
            udName = udc.UserDirectoryName;
          }

          // The connector is cached even when setup failed, so later lookups see it and the error
          // status written below. If this ID was added in the meantime, the existing entry is
          // kept.
          _allConnectors.WriteOp(
            conns =>
            {
              if (!conns.ContainsKey(udId))
                conns.Add(udId, Tuple.Create(udc, userDirectory));
            }
          );

          // Set whether or not setup succeeded; a connector that is not operational gets the
          // localized not-operational text.
          userDirectory.Operational = udc.IsOperational;
          userDirectory.OperationalError = userDirectory.Operational ? string.Empty : Localize(ref cultureInfo, () => QRS.repository_user_factories_userdirectoryfactory_not_operational);

          if (ex == null)
          {
            userDirectory.UserDirectoryName = udName;

            // Setup went well so far, check for name conflicts
            bool sameNameFound = false;
            // Compares against every other directory in the snapshot and stops at the first equal
            // name. The true or false result then sets Configured and ConfiguredError.
            foreach (var userDirectoryConnector in oldUDCs.Where(userDirectoryConnector => userDirectoryConnector.Key != userDirectory.ID))
            {
              sameNameFound = SameUdName(userDirectory, userDirectoryConnector.Value.Item2);
              if (sameNameFound)
                break;
            }

            SetSameNameStatus(sameNameFound, userDirectory, ref cultureInfo);
          }
      }
      catch (Exception tryEx)
      {
        ex = tryEx;
      }

      // Any failure from the steps above clears the name and marks the model not configured. The
      // LocalUsers type is exempt and keeps the status set above.
      if (ex != null && userDirectory.Type != "Repository.UserDirectoryConnectors.LocalUsers.LocalUsers")
      {
        // Messages of these two exception types are shown unchanged; any other message is wrapped
        // in the localized not-configured text.
        bool isSaveException = ex is UserDirectoryConnectorValueException || ex is UserSyncException;

        userDirectory.UserDirectoryName = string.Empty;
        userDirectory.Configured = false;
        userDirectory.ConfiguredError = isSaveException
                                          ? ex.Message
                                          : Localize(ref cultureInfo, () => QRS.repository_user_factories_userdirectoryfactory_not_configured, ex.Message);

        LogUdcWarning("Setting up UDC", ex, udc);
      }

      return userDirectory;
    }

    private static bool SameUdName(Domain.Model.UserDirectory dbUd1, Domain.Model.UserDirectory dbUd2)
    {
      // Ordinal, case-sensitive comparison, and two null names count as equal.
      return string.Equals(dbUd1.UserDirectoryName, dbUd2.UserDirectoryName);
    }

    /// <summary>
    /// With no conflict the model is marked configured with an empty error; otherwise it is marked
    /// not configured with the localized name-conflict text.
    /// </summary>
    private void SetSameNameStatus(bool sameName, Domain.Model.UserDirectory dbUd, ref CultureInfo cultureInfo)
    {
      dbUd.Configured = !sameName;
      dbUd.ConfiguredError = sameName
                               ? Localize(ref cultureInfo, () => QRS.repository_user_factories_userdirectoryfactory_name_conflict)
                               : string.Empty;
    }

    private string Localize(ref CultureInfo cultureInfo, System.Linq.Expressions.Expression<Func<string>> localizedText, params object[] args)
    {
      // The culture is resolved once per caller's variable through the ref parameter and reused
      // for that call's later texts. It comes from the current call's HTTP request when there is
      // one, and falls back to the invariant culture otherwise.
      return LocalizedResource.GetText(cultureInfo ?? (cultureInfo = _workScope.Work<ICallContext, CultureInfo>(callContext =>
      {
        var httpRequest = callContext.HttpRequest;
        return httpRequest == null ? null : LocalizationHelper.GetCultureInfo(httpRequest);
      }) ?? CultureInfo.InvariantCulture), localizedText, args);
    }

    /// <summary>
    /// Passed to each connector's Setup as its log callback and maps each log type to the matching
    /// level. An unknown type is logged as an error together with the message.
    /// </summary>
    private void UdcLogger(LogType type, string message)
    {
      switch (type)
      {
        case LogType.Debug:
          _userSyncLog.Debug(message);
          break;
        case LogType.Error:
          _userSyncLog.Error(message);
          break;
        case LogType.Warning:
          _userSyncLog.Warn(message);
          break;
        case LogType.Info:
          _userSyncLog.Info(message);
          break;
        default:
          _userSyncLog.ErrorFormat("Unknown log type: {0}, message: {1}", type, message);
          break;
      }
    }

    /// <summary>
    /// Resolved once by reflection and used as the logger's declaring type in the constructor.
    /// </summary>
    private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
  }
}
