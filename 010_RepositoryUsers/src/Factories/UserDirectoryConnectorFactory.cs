/*
 * Finds user directory connector types in plugin assemblies, keeps one probe instance and its
 * settings per type, and creates wrapped connector instances on request. LoadPlugins scans a
 * folder next to the entry executable and returns the concrete connector types it finds.
 * RefreshAndGetTypes turns those types into a map keyed by full type name, under the container's
 * write operation. LazyFetchUdcs serves a copy of that map and rebuilds it whenever it is empty.
 * The public members GetTypes, CreateInstance and GetDataPerUdcType all go through LazyFetchUdcs,
 * so the first of them to be called triggers the scan.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Autofac;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Ioc.Attributes;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Wrappers;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Core.Security.UserManagement;
using Repository.Localization;
using Repository.Users.Wrappers;

namespace Repository.Users.Factories
{
    /// <summary>
    /// Registered as a singleton, so every caller shares one cached map and one plugin scan.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    [IoCSingleton]
    public class UserDirectoryConnectorFactory : IUserDirectoryConnectorFactory
    {
        /// <summary>
        /// Passed to the log manager as the source type for the user sync logger.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly IActivatorWrapper _activator;
        private readonly FileAdapter _file;

        private readonly IAssemblyFactory _assemblyFactory;
        private readonly Func<IUserDirectoryConnector, IUserDirectoryConnector> _safeUdcWrapper;
        private readonly ILogMaster _logMaster;
        private readonly IQSLog _userSyncLog;
        private readonly IQSLogManager _logManager;
        private readonly IUserContext _userContext;
        /// <summary>
        /// Maps a type's full name to the type, the settings it reported when loaded, and the
        /// instance those settings were read from; all access goes through ReadOp or ReadWriteOp.
        /// </summary>
        private readonly SafeContainer<IDictionary<string, Tuple<Type, IList<UdcSetting>, IUserDirectoryConnector>>> _udcTypes;

        public UserDirectoryConnectorFactory(
            IQSLogManager logManager,
            FileAdapter file,
            IActivatorWrapper activator,
            IAssemblyFactory assemblyFactory,
            Func<IUserDirectoryConnector, IUserDirectoryConnector> safeUdcWrapper,
            ILogMaster logMaster)
        {
            _logManager = logManager ?? throw new ArgumentNullException(nameof(logManager));
            _userSyncLog = logManager.GetLogger(Facility.UserSync, _declaringType);
            _userContext = new UserContext(null);
            _file = file ?? throw new ArgumentNullException(nameof(file));
            _activator = activator ?? throw new ArgumentNullException(nameof(activator));
            _assemblyFactory = assemblyFactory ?? throw new ArgumentNullException(nameof(assemblyFactory));
            _safeUdcWrapper = safeUdcWrapper ?? throw new ArgumentNullException(nameof(safeUdcWrapper));
            _logMaster = logMaster;
            // Starts empty, which is what makes the first LazyFetchUdcs call run a scan.
            _udcTypes = new SafeContainer<IDictionary<string, Tuple<Type, IList<UdcSetting>, IUserDirectoryConnector>>>(new Dictionary<string, Tuple<Type, IList<UdcSetting>, IUserDirectoryConnector>>(), LockRecursionPolicy.NoRecursion);
        }

        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private IEnumerable<Type> LoadPlugins()
        {
            _userSyncLog.Info("Loading User Directory Connectors...");

            // For an entry assembly at app/svc.exe, the folder scanned is
            // app/UserDirectoryConnectors.
            var executablePath = System.Reflection.Assembly.GetEntryAssembly().Location;
            var udcProtectedPath = _file.Combine(_file.GetDirectoryName(executablePath), "UserDirectoryConnectors");
            var pluginTypes = new HashSet<Type>();

            // With no folder the set stays empty, and the count of 0 is still logged below.
            if (!_file.DirExists(udcProtectedPath))
            {
                _userSyncLog.Warn($"Couldn't find protected user directory folder {udcProtectedPath}");
                _userSyncLog.Warn("Aborting Loading User Directory Connectors");
            }
            else
            {
                _userSyncLog.Info(string.Format(CultureInfo.InvariantCulture, "Scanning directory {0}", udcProtectedPath));
                var dllFiles = _file.GetFiles(udcProtectedPath, "*.dll");
                var exeFiles = _file.GetFiles(udcProtectedPath, "*.exe");
                // Union drops a path that appears in both lists, so no file is loaded twice.
                var pluginFiles = dllFiles.Union(exeFiles);

                foreach (var pluginFile in pluginFiles)
                {
                    try
                    {
                        _userSyncLog.Info(string.Format(CultureInfo.InvariantCulture, "Loading file {0}", pluginFile));
                        _logMaster.AddServiceLogging(_logManager, this.GetType(), QSLogLevel.Info,
                            _userContext, "0", null, "/qps/loadplugins", UseCase.RepositoryServiceCentralDatabase, 0,
                            "Success", string.Format(CultureInfo.InvariantCulture, $@"Loading file {pluginFile}"));
                        var asm =  _assemblyFactory.LoadFrom(pluginFile);
                        // A null assembly is skipped without any warning.
                        if (asm == null) continue;
                        var typesFromAsm = asm.GetTypes();
                        
                        // IsAbstract also excludes interfaces, so only classes that can be
                        // instantiated pass.
                        var udcs = typesFromAsm.Where(type => !type.IsAbstract && typeof(IUserDirectoryConnector).IsAssignableFrom(type));
                        foreach (var udc in udcs)
                        {
                            // Compares Type objects, so the same type met again through another
                            // file is only warned about.
                            if (pluginTypes.Contains(udc))
                            {
                                _userSyncLog.Warn($"Duplicate type identifier found: {udc}");
                                _logMaster.AddServiceLogging(_logManager, this.GetType(), QSLogLevel.Warning,
                                    _userContext, "0", null, "/qps/loadplugins", UseCase.RepositoryServiceCentralDatabase,
                                    0, "Warning", string.Format(CultureInfo.InvariantCulture, $"Duplicate type identifier found: {udc}"));
                            }
                            else
                            {
                                pluginTypes.Add(udc);
                                _userSyncLog.Info($"Loaded plugin {udc.FullName}");
                                _logMaster.AddServiceLogging(_logManager, this.GetType(), QSLogLevel.Info,
                                    _userContext, "0", null, "/qps/loadplugins", UseCase.RepositoryServiceCentralDatabase,
                                    0, "Success", string.Format(CultureInfo.InvariantCulture, $"Loaded plugin {udc.FullName}"));
                            }
                            
                        }
                    }
                    catch (Exception e) //.NET valid edge case with odd DLLs
                    {
                        // A failure in LoadFrom or GetTypes ends the work on this file only; types
                        // already added from earlier files stay in the set.
                        _userSyncLog.Warn($"Attempting to load plugin {pluginFile} threw an exception", e);
                        
                        _logMaster.AddServiceLogging(_logManager, this.GetType(), QSLogLevel.Error, _userContext,
                            "0", null, "/qps/loadplugins", UseCase.RepositoryServiceCentralDatabase, e.HResult, e.Message,
                            string.Format(CultureInfo.InvariantCulture, $"Attempting to load plugin {pluginFile} threw an exception"));
                    }
                }
            }

            _userSyncLog.Info(Format.AsInvariant($"Loaded {pluginTypes.Count} plugins"));
            _logMaster.AddServiceLogging(_logManager, this.GetType(), QSLogLevel.Info,
                _userContext, "0", null, "/qps/loadplugins", UseCase.RepositoryServiceCentralDatabase, 0,
                "Success", string.Format(CultureInfo.InvariantCulture, Format.AsInvariant($"Loaded {pluginTypes.Count} plugins")));
            return pluginTypes;
        }

        /// <summary>
        /// Rebuilds the cache and discards the returned copy.
        /// </summary>
        public void RefreshTypes()
        {
            RefreshAndGetTypes();
        }

        public IEnumerable<string> GetTypes()
        {
            // Keys come from a copy, so enumerating them is not affected by a later refresh.
            return LazyFetchUdcs().Keys;
        }

        public IUserDirectoryConnector CreateInstance(string fullNameOfType)
        {
            IDictionary<string, Tuple<Type, IList<UdcSetting>, IUserDirectoryConnector>> udcTypes = LazyFetchUdcs();
            // A null name makes the dictionary lookup throw ArgumentNullException before this
            // check can fail.
            if (udcTypes.ContainsKey(fullNameOfType))
            {
                // Builds a new wrapped instance on each call rather than handing out the cached
                // probe instance in Item3.
                return CreateInternalInstance(udcTypes[fullNameOfType].Item1);
            }
            throw new ArgumentException(typeof(IUserDirectoryConnector).Name +
                                        " of type " + fullNameOfType + " wasn't recognized");
        }

        private IUserDirectoryConnector CreateInternalInstance(Type udcType)
        {
            // The activator's result is cast and then passed through the injected wrapper, so
            // callers never receive the raw plugin object.
            var udcInstance = (IUserDirectoryConnector)_activator.CreateInstance(udcType);
            return _safeUdcWrapper(udcInstance);
        }

        public IDictionary<string, Tuple<Type, IList<UdcSetting>, IUserDirectoryConnector>> GetDataPerUdcType()
        {
            // The dictionary is a copy, but the tuples, lists and probe instances inside it are
            // shared with the cache.
            return LazyFetchUdcs();
        }

        private IDictionary<string, Tuple<Type, IList<UdcSetting>, IUserDirectoryConnector>> LazyFetchUdcs()
        {
            // Copies under the read operation, so the caller's dictionary does not change during a
            // later rebuild.
            var udcs = _udcTypes.ReadOp(udcTypes => 
                new Dictionary<string, Tuple<Type, IList<UdcSetting>, IUserDirectoryConnector>>(udcTypes));
            // An empty map starts a full rescan, so if no plugin loads, every call scans the
            // folder again.
            if (udcs.Count != 0) return udcs;
            return RefreshAndGetTypes();
        }

        private IDictionary<string, Tuple<Type, IList<UdcSetting>, IUserDirectoryConnector>> RefreshAndGetTypes()
        {
            // File scanning, plugin loading and instance creation all run inside the write
            // operation, so concurrent readers wait for the whole rebuild.
            return _udcTypes.ReadWriteOp(udcTypes =>
            {
                // Cleared first, so a type that fails below disappears even if it loaded in an
                // earlier refresh.
                udcTypes.Clear();

                foreach (var udcType in LoadPlugins())
                {
                    try
                    {
                        var instance = CreateInternalInstance(udcType);
                        // Settings are copied into a list once, when the type is loaded, and are
                        // not read again until the next refresh.
                        var settings = instance.GetConfiguration().ToList();
                        // Two distinct types sharing a full name make Add throw; the general catch
                        // logs that case and the first type is kept.
                        udcTypes.Add(udcType.FullName,
                            new Tuple<Type, IList<UdcSetting>, IUserDirectoryConnector>(udcType, settings, instance));
                    }
                    catch (UserDirectoryConnectorValueException e)
                    {
                        _userSyncLog.Warn($"UDC of type {udcType} is corrupt. The default settings could not be read and it will be ignored.",e);
                    }
                    catch (Exception e)
                    {
                        // Any other failure is logged as fatal, but the loop still goes on to the
                        // remaining types.
                        _userSyncLog.Fatal($"Unknown refresh error for UDC type {udcType}", e);
                    }
                }
                // Copy taken while still inside the write operation, so it matches the map exactly
                // as it was rebuilt.
                return new Dictionary<string, Tuple<Type, IList<UdcSetting>, IUserDirectoryConnector>>(udcTypes);
            });
        }
    }
}
