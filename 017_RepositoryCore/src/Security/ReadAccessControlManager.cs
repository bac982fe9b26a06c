/*
 * Keeps an in-memory map from entity type to read access control mode, seeded with the node's
 * static operation mode for App. Callers read a mode per type and can override it. Any SystemRule
 * change reported by the change monitor wipes all overrides and restores the seeded modes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using Garvovex.Sense.Logging;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Core.Repository.Notification;

namespace Repository.Core.Security
{
    public class ReadAccessControlManager : IReadAccessControlManager
    {
        private readonly IQSLog _systemLog;
        /// <summary>
        /// Live map read by GetReadAccessControlMode and written by SetReadAccessControlMode;
        /// ResetCache rebuilds it from _initialModes.
        /// </summary>
        private  ConcurrentDictionary<Type, ReadAccessControlMode> _readAccessControlModes = new ConcurrentDictionary<Type, ReadAccessControlMode>();
        /// <summary>
        /// Starting modes restored on each reset; the constructor adds only the App entry.
        /// </summary>
        private readonly ConcurrentDictionary<Type, ReadAccessControlMode> _initialModes = new ConcurrentDictionary<Type, ReadAccessControlMode>();

        public ReadAccessControlManager(IChangeMonitor changeMonitor, INodeStaticInfo nodeStaticInfo, IQSLogManager logManager)
        {
            _initialModes.TryAdd(typeof(App), nodeStaticInfo.ReadAccessControlOperationMode);

            ResetCache();

            changeMonitor.RegisterEntityChangedEventHandler(new List<Type> { typeof(SystemRule) }, OnEntityChanged);

            _systemLog = logManager.GetLogger(Facility.Repository, GetType());
        }

        public ReadAccessControlMode GetReadAccessControlMode(Type type)
        {
            ReadAccessControlMode readAccessControlMode;
            if (_readAccessControlModes.TryGetValue(type, out readAccessControlMode))
                return readAccessControlMode;
            // A type with no entry reports None, including a type whose override was dropped by a
            // reset.
            return ReadAccessControlMode.None;
        }

        public void SetReadAccessControlMode(Type type, ReadAccessControlMode value)
        {
            // Indexer assignment adds or replaces, so a second call for the same type overwrites
            // the first. The value lasts only until the next SystemRule change.
            _readAccessControlModes[type] = value;

            _systemLog.Info(string.Format(CultureInfo.InvariantCulture, "Set ReadAccessControlMode to {0} for entity type {1} ", 
                value, type.Name));
        }

        private void OnEntityChanged(object sender, EntityChangedEventArgs e)
        {
            if (e.ChangeInfo.EntityType == typeof(SystemRule))
            {
                ResetCache();
            }
        }

        private void ResetCache()
        {
            _readAccessControlModes.Clear();

            foreach (var value in _initialModes)
            {
                _readAccessControlModes[value.Key] = value.Value;
            }
        }
    }
}
