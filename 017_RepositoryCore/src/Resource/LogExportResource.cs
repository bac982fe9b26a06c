/*
 * Builds a support archive of logs, configuration and system data from the server nodes and
 * returns where to download it. ExportServerLogs checks the caller and creates a temporary zip
 * entry with a sibling work folder. It then starts tasks that fill that folder: about and QRS
 * data, optional event logs and machine info, and for each node its config files, log folders and
 * remote system info. Files are placed by FileCopy as symbolic links where possible and as copies
 * otherwise, and progress lines go to a shared export log guarded by a lock. Once all tasks
 * finish, the log is written into the folder and the folder is zipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Ionic.Zip;
using Newtonsoft.Json;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Logging;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Domain.Model;
using System.Management;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Resource.Support;

namespace Repository.Core.Resource
{
    public class LogExportResource : ILogExportResource
    {
        /// <summary>
        /// The fifteen config files taken from each node. Each has a name in the export folder and
        /// a path relative to the base chosen by its FileLoc. Program entries also get an alternate
        /// source, built from _runPath, for when the standard location can't be read.
        /// </summary>
        private readonly List<confFile> _configFiles = new List<confFile>() {
            new confFile(FileLoc.Root,"hosts.txt"                         , "\\Windows\\System32\\drivers\\etc\\hosts"),
            new confFile(FileLoc.Postgres,"Postgresql.conf"               , "postgresql.conf"),
            new confFile(FileLoc.Postgres,"postgresql_pg_hba.conf"        , "pg_hba.conf"),
            new confFile(FileLoc.Data, "Engine_Settings.ini"              , "Engine\\settings.ini"),
            new confFile(FileLoc.Data, "Sense_Host.cfg"                   , "host.cfg"),
            new confFile(FileLoc.Program, "Repository.exe.config"         , "Repository\\Repository.exe.config"),
            new confFile(FileLoc.Program, "Repository.Core.dll.config"    , "Repository\\Repository.Core.dll.config"),
            new confFile(FileLoc.Program, "Repository.Synchronization.dll.config", "Repository\\Repository.Synchronization.dll.config"),
            new confFile(FileLoc.Program, "Repository.Domain.dll.config", "Repository\\Repository.Domain.dll.config"),
            new confFile(FileLoc.Program, "Repository.User.dll.config", "Repository\\Repository.User.dll.config"),
            new confFile(FileLoc.Program, "Printing.exe.config", "Printing\\Printing.exe.config"),
            new confFile(FileLoc.Program, "Garvovex.Printing.CefSharp.exe.config", "Printing\\Garvovex.Printing.CefSharp.exe.config"),
            new confFile(FileLoc.Program, "Garvovex.Sense.Printing.dll.config", "Printing\\Garvovex.Sense.Printing.dll.config"),
            new confFile(FileLoc.Program, "Scheduler.exe.config", "Scheduler\\Scheduler.exe.config"),
            new confFile(FileLoc.Program, "Proxy.exe.config", "Proxy\\Proxy.exe.config")
        };

        /// <summary>
        /// Selects the base that a config file path is resolved against; see _fileLocPath and
        /// confFile.Path.
        /// </summary>
        private enum FileLoc
        {
            Postgres,
            Data,
            Program,
            Root
        };
        /// <summary>
        /// Share-relative bases, appended after the host UNC prefix. For Postgres the prefix is
        /// already the full data directory from GetPostgressPath, so only a separator is added.
        /// </summary>
        private static Dictionary<FileLoc, string> _fileLocPath = new Dictionary<FileLoc, string>() {
          { FileLoc.Postgres, "\\" },
          { FileLoc.Data, "\\c$\\ProgramData\\Garvovex\\Sense\\" },
          { FileLoc.Program, "\\c$\\Program Files\\Garvovex\\Sense\\" },
          { FileLoc.Root, "\\c$\\" }
        };
        /// <summary>
        /// One config file entry. Path gives the primary UNC source and RunPath an optional
        /// alternate source.
        /// </summary>
        class confFile
        {
            readonly FileLoc _type;
            readonly string _path;
            public string Name { get; }
            public confFile(FileLoc type, string name, string path)
            {
                Name = name;
                _type = type;
                _path = path;
            }
            /// <summary>
            /// Example: a Data entry "Engine\settings.ini" with hostName "\\node1" gives
            /// "\\node1\c$\ProgramData\Garvovex\Sense\Engine\settings.ini". A Postgres entry starts
            /// from postgresPath instead of the host, so an empty postgresPath yields just
            /// "\postgresql.conf"; that copy then fails and is logged.
            /// </summary>
            public string Path(string postgresPath, string hostName)
            {
                return (_type.Equals(FileLoc.Postgres) ? postgresPath : hostName) + _fileLocPath[_type] + _path;
            }
            /// <summary>
            /// Only Program entries have an alternate, e.g. "\\node1" + "\C$\Program
            /// Files\Garvovex\Sense\" + "Repository\Repository.exe.config". Returns null for other
            /// entries or when no run path was derived, which FileCopy treats as having no
            /// alternate.
            /// </summary>
            public string RunPath(string runPath, string hostName)
            {
                if (!_type.Equals(FileLoc.Program) || runPath == null)
                {
                    return null;
                }
                return hostName + runPath + _path;
            }
        }

        /// <summary>
        /// P/Invoke for the Win32 symbolic link call used by FileCopy. SetLastError lets
        /// Marshal.GetLastWin32Error report why a link failed.
        /// </summary>
        internal class NativeMethods
        {
            [DllImport("kernel32.dll", EntryPoint = "CreateSymbolicLinkW", CharSet = CharSet.Unicode, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Error)]
            internal static extern int CreateSymbolicLink(string lpSymlinkFileName, string lpTargetFileName, int dwFlags);
        }

        private readonly Garvovex.Sense.Common.Communication.REST.Client.IBaseRESTClientFactory _restClientFactory;
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly ISystemInformation _systemInformation;
        private readonly IUserContext _userContext;
        private readonly Garvovex.Sense.Common.Ioc.IWorkScope _workScope;
        /// <summary>
        /// dwFlags for CreateSymbolicLink: 0 links a file, and 2 asks Windows to allow the link
        /// without elevation, which is used as the second attempt.
        /// </summary>
        private static int SYMBOLIC_LINK_FLAG_FILE = 0; //0x0;
        private static int SYMBOLIC_LINK_FLAG_ALLOW_UNPRIVILEGED_CREATE = 2;
        private readonly ILogExportCollectors _logExportCollectors;
        private readonly IQSLog _systemLog;
        private readonly IAccessTypeInfoResource _accessTypeInfoResource;
        private readonly INodeConfig _nodeConfig;
        /// <summary>
        /// Progress and error lines for the current export, saved as LogCollectorLog.txt inside the
        /// archive. Each ExportServerLogs call replaces the list, and the lock in log guards it
        /// because tasks append at the same time.
        /// </summary>
        private List<string> exportLog;
        /// <summary>
        /// UNC-style install root of the running executable, e.g. "\C$\Program
        /// Files\Garvovex\Sense\", or null.
        /// </summary>
        private string _runPath;

        public LogExportResource(Garvovex.Sense.Common.Communication.REST.Client.IBaseRESTClientFactory restClientFactory, IRepositoryFactoryFacade repositoryFactory, ISystemInformation systemInformation, IUserContext userContext, IWorkScope workScope, Garvovex.Sense.Logging.IQSLogManager logManager, IAccessTypeInfoResource accessTypeInfoResource, Support.ILogExportCollectors logExportCollectors, INodeConfig nodeConfig)
        {
            this._restClientFactory = restClientFactory;
            this._repositoryFactory = repositoryFactory;
            this._systemInformation = systemInformation;
            this._userContext = userContext;
            this._workScope = workScope;
            this._systemLog = logManager.GetLogger(Facility.Settings, GetType());
            this._accessTypeInfoResource = accessTypeInfoResource;
            this._logExportCollectors = logExportCollectors;
            this._nodeConfig = nodeConfig;

            // _runPath turns "C:" into "\C$" and drops the last 25 characters of the executable
            // path. Example: "C:\Program Files\Garvovex\Sense\Repository\Repository.exe" has
            // length 57 with the colon at 1. Since 57-1-27 = 29 > 0, Substring(2, 30) gives
            // "\Program Files\Garvovex\Sense\", so the result is "\C$\Program
            // Files\Garvovex\Sense\". A missing module gives "" and p = -1, so the test fails and
            // _runPath is null.
            var srvMainExe = Process.GetCurrentProcess().MainModule?.FileName ?? "";
            var p = srvMainExe.IndexOf(":", StringComparison.CurrentCultureIgnoreCase);
            _runPath = (srvMainExe.Length - p - 27) > 0 ?
                @"\" + srvMainExe.Substring(0, p) + @"$" + srvMainExe.Substring(p + 1, srvMainExe.Length - p - 26) : null;

        }

        /// <summary>
        /// Finds the PostgreSQL data directory on a host's admin share by taking the subdirectory
        /// whose name sorts last in a descending string sort. Returns "" when there are no
        /// subdirectories or the folder can't be read; that failure is only logged at debug level.
        /// </summary>
        private async Task<string> GetPostgressPath(string hostname)
        {
            return await Task<string>.Run(() =>
            {
                string postgresPath = @"\\" + hostname + @"\c$\ProgramData\Garvovex\Sense\Repository\PostgreSQL";
                try
                {
                    return Directory.GetDirectories(postgresPath).OrderByDescending(p => p).FirstOrDefault() ?? "";
                }
                catch (Exception e)
                {
                    _systemLog.Debug("Failed accessing GetPostgressPath:" + postgresPath, e);
                    return "";
                }
            }).ConfigureAwait(false);
        }
        /// <summary>
        /// Places sourceFile in the export folder, preferring a symbolic link so the file is not
        /// copied until the zip reads it. The link is tried first without the unprivileged flag and
        /// then with it, and a result of 1 counts as success. If both attempts fail, the file is
        /// copied. Success and link-failure lines are logged only when randomizeName is true.
        /// Nothing is thrown to the caller.
        /// </summary>
        private void FileCopy(string sourceFile, string destinationFile, bool randomizeName = false, string altSource = null)
        {
            try
            {
                destinationFile = _logExportCollectors.RandomizeFileName(destinationFile, randomizeName);
                // Opened and closed only so that a missing or unreadable source throws straight
                // into the catch, before any link is attempted.
                var file = File.Open(sourceFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                file.Close();

                var result = NativeMethods.CreateSymbolicLink(destinationFile, sourceFile, SYMBOLIC_LINK_FLAG_FILE);
                // Read straight after each call so the code belongs to that attempt. It is only
                // reported in the log line when falling back to a copy.
                var lastError = Marshal.GetLastWin32Error();
                if (result != 1)
                {
                    result = NativeMethods.CreateSymbolicLink(destinationFile, sourceFile, SYMBOLIC_LINK_FLAG_ALLOW_UNPRIVILEGED_CREATE);
                    lastError = Marshal.GetLastWin32Error();
                }
                if (result == 1)
                {
                    if (randomizeName)
                    {
                        log("File link: " + sourceFile + " -> " + destinationFile);
                    }

                    return;
                }
                File.Copy(sourceFile, destinationFile);
                if (randomizeName)
                {
                    log("Linking failed (" + result.ToString(CultureInfo.CurrentCulture) + " : " + lastError.ToString(CultureInfo.CurrentCulture) + "), try copy: " + sourceFile + " -> " + destinationFile);
                }
            }
            catch (Exception e)
            {
                // Reached when the name couldn't be randomized, the source couldn't be opened, or
                // the copy threw. The copy is retried once here before trying altSource.
                try
                {
                    File.Copy(sourceFile, destinationFile);
                    log("Fallback file copy ( " + e.Message + " ): " + sourceFile + " -> " + destinationFile);
                }
                catch (Exception ex)
                {
                    if (altSource != null)
                    {
                        log("Alternate file copy : " + altSource);
                        // The alternate is tried without an alternate of its own, so at most one
                        // extra source is attempted.
                        FileCopy(altSource, destinationFile, randomizeName);
                        return;
                    }
                    log("Error File copy (" + ex.Message + ") : " + sourceFile + " -> " + destinationFile);
                    _systemLog.Debug("Logcollector : failed to copy file:" + sourceFile, ex);
                }
            }
        }
        /// <summary>
        /// Writes a string as-is, or any other object as indented JSON, to a file whose name always
        /// goes through RandomizeFileName. Failures are only added to the export log, so one broken
        /// collector does not stop the export.
        /// </summary>
        private void WriteContentToFile(object content, string name)
        {
            try
            {
                byte[] info;
                if (content is string msg)
                {
                    info = new UTF8Encoding(true).GetBytes(msg);
                }
                else
                {
                    info = new UTF8Encoding(true).GetBytes(JsonConvert.SerializeObject(content, Formatting.Indented));
                }

                using (var fileStream = File.Create(_logExportCollectors.RandomizeFileName(name, true), 4096, FileOptions.WriteThrough))
                {
                    fileStream.Write(info, 0, info.Length);
                }
                log("content -> " + name);

            }
            catch (Exception e)
            {
                log($"content error ({name}) : {e}");
            }
        }
        /// <summary>
        /// The host folder is created before the first await, so it already exists when this method
        /// returns its task. The PostgreSQL path is then resolved once, and each config file is
        /// copied in turn with a randomized name.
        /// </summary>
        private async Task CopyConfigFiles(string configFolder, string hostName)
        {
            Directory.CreateDirectory(configFolder);
            var postgres = await GetPostgressPath(hostName).ConfigureAwait(false);
            _configFiles.ForEach(cfile =>
            {
                FileCopy(cfile.Path(postgres, @"\\" + hostName), configFolder + @"\" + cfile.Name, true, cfile.RunPath(_runPath, @"\\" + hostName));
            });
        }
        /// <summary>
        /// The six collectors start running when the list is built; the caller only waits for them.
        /// Each writes one file named directly after zipFolder, so zipFolder must end with a
        /// separator.
        /// </summary>
        private IEnumerable<Task> GetMachineInfo(string zipFolder)
        {
            return new List<Task> {
                Task.Run(() =>
                {
                    WriteContentToFile(_logExportCollectors.GetSystemInfo(),zipFolder + "SystemInfo");
                }),
                Task.Run(() =>
                {
                    WriteContentToFile(_logExportCollectors.GetWin32OsData(), zipFolder + "WmiWin32");
                }),
                Task.Run(() =>
                {
                    WriteContentToFile(_logExportCollectors.GetHotFixes(), zipFolder + "HotFixes");
                }),
                Task.Run(() =>
                {
                    WriteContentToFile(_logExportCollectors.GetStandardInfo(), zipFolder + "StdInfo");
                }),
                Task.Run(() =>
                {
                    WriteContentToFile(_logExportCollectors.GetWmiPageFileData(),zipFolder + "PageFile");
                }),
                Task.Run(() =>
                {
                    WriteContentToFile(_logExportCollectors.GetWindowsServicesData(),zipFolder + "Services");
                })
            };
        }

        /// <summary>
        /// Reads the local Application, System and Security logs and keeps entries with from &lt;=
        /// TimeGenerated &lt; to. If a log can't be opened or read, an entry holding its name and
        /// exception is added instead, entries gathered before the failure stay, and the other logs
        /// still run. Everything goes into one JSON file.
        /// </summary>
        private async Task GetEventLog(DateTime fromTimestamp, DateTime toTimestamp, string zipFolder)
        {
            await Task.Run(() =>
            {
                var eventLogContent = new List<dynamic>();
                var eventLogNames = new[] { "Application", "System", "Security" };
                foreach (var eventLogName in eventLogNames)
                {
                    try
                    {
                        var eventLog = new EventLog(eventLogName);
                        foreach (EventLogEntry entry in eventLog.Entries)
                        {
                            if (entry.TimeGenerated >= fromTimestamp && entry.TimeGenerated < toTimestamp)
                            {
                                eventLogContent.Add(new
                                {
                                    fieldInstanceId = entry.InstanceId,
                                    fieldEntryType = entry.EntryType.ToString(),
                                    fieldTimeGenerated = entry.TimeGenerated,
                                    fieldSource = entry.Source,
                                    fieldMessage = entry.Message,
                                    fieldLogName = eventLogName,
                                    fieldUsername = entry.UserName
                                });
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        eventLogContent.Add(new { logName = eventLogName, exception = e });
                    }

                }
                WriteContentToFile(eventLogContent, zipFolder + "WindowsEventLogs");
            });
        }
        private async Task GetAboutInfo(string zipFolder)
        {
            await Task.Run(() =>
            {
                // about / components
                var client = _restClientFactory.Create(new Uri("https://" + _systemInformation.HostName + ":9032/"));
                // Both calls answer through callbacks; the task ends when each has answered, so the
                // about files are written before the export is zipped.
                var unanswered = new System.Threading.CountdownEvent(2);

                // The body is parsed as untyped JSON and reshaped by the collector. A non-OK or
                // streamless response writes nothing, but the countdown is still signalled in
                // finally.
                client.GetAsync("v1/components", response =>
                {
                    try
                    {
                        if (response != null && response.StatusCode == HttpStatusCode.OK && response.GotStream)
                        {
                            var content = JsonConvert.DeserializeObject(new StreamReader(response.ResponseStream).ReadToEnd());
                            WriteContentToFile(_logExportCollectors.GetAboutComponents(content), zipFolder + "AboutComponents");

                        }
                    }
                    finally { unanswered.Signal(); }
                }, (exception =>
                {
                    _systemLog.Debug("Logcollector : failed to get about.components", exception);
                    unanswered.Signal();
                }), null);

                client.GetAsync("v1/systeminfo",
                    response =>
                    {
                        try
                        {
                            if (response != null && response.StatusCode == HttpStatusCode.OK && response.GotStream)
                            {
                                var content = JsonConvert.DeserializeObject(new StreamReader(response.ResponseStream).ReadToEnd());
                            
                                WriteContentToFile(_logExportCollectors.GetAboutSystemInfo(content), zipFolder + "AboutSystemInfo");
                            }
                        }
                        finally { unanswered.Signal(); }
                    },
                    exception =>
                    {
                        _systemLog.Debug("Logcollector : failed to get about.systeminfo", exception);
                        unanswered.Signal();
                    }, null);

                unanswered.Wait();
            });
        }
        /// <summary>
        /// Runs on the request thread while the started tasks continue. Writes service status, QRS,
        /// CAL, license and repository list files, and returns the QRS about object so
        /// ExportServerLogs can read its is_elevated flag. Only the first license record is used;
        /// when there is none, ExtractLicenseInfo receives null.
        /// </summary>
        private dynamic GetQrsInfo(string zipFolder)
        {
            dynamic node = _logExportCollectors.GetQrsAbout();

            // garvovexSenseServiceInfo.txt
            var garvovexSenseServiceInfo = _repositoryFactory.GetModelRepository<ServiceStatus>().GetAll()
                .Select(x =>
                {
                    return _logExportCollectors.GetServiceStatus(x);
                }).ToList();

            WriteContentToFile(garvovexSenseServiceInfo, zipFolder + "garvovexSenseServiceInfo");

            WriteContentToFile(node, zipFolder + "QrsAbout");

            WriteContentToFile(_logExportCollectors.GetCalInfo(_accessTypeInfoResource.Overview()), zipFolder + "CalInfo");

            var license = _repositoryFactory.GetModelRepository<License>().GetAll().FirstOrDefault();

            WriteContentToFile(_logExportCollectors.ExtractLicenseInfo(license), zipFolder + "LicenseAgent");

            WriteContentToFile(_repositoryFactory.GetModelRepository<ProxyService>().GetAll().ToList(), zipFolder + "ProxyService");

            WriteContentToFile(_repositoryFactory.GetModelRepository<App>().GetAll().ToList(), zipFolder + "AppList");

            WriteContentToFile(_repositoryFactory.GetModelRepository<ServiceCluster>().GetAll().ToList(), zipFolder + "ServiceCluster");

            return node;
        }

        /// <summary>
        /// Takes the lock because FileCopy and WriteContentToFile run from many tasks at once, and
        /// List&lt;T&gt; is not thread-safe.
        /// </summary>
        private void log(string logline)
        {
            lock (exportLog)
            {
                exportLog.Add(logline);
            }
        }

        /// <summary>
        /// Collects data for start to end into a zip and returns its external path, blocking until
        /// all collection is done. options is lowercased and matched by substring: "eventlog" adds
        /// event logs, "systeminfo" adds machine info, and "script" passes "Script" to
        /// LogExportLogfiles. For example, "EventLog;SystemInfo" enables both. About, QRS, config
        /// and node log data are collected regardless of options.
        /// </summary>
        [RESTMethodLogging(ManualLogging = true, Service = GarvovexService.Repository)]
        public string ExportServerLogs(String caseNumber, DateTime start, DateTime end, string options)
        {
            bool isLocalRun = false;
            // The bootstrap token only counts in bootstrap mode, where it skips the role check and
            // reports progress on the console. In every other case the caller must hold RootAdmin.
            if (caseNumber.Equals("<#%bootstrap#>") && _nodeConfig.IsBootstrapMode)
            {
                caseNumber = "localrun";
                isLocalRun = true;
                Console.WriteLine("Start collecting logfiles...");
            }
            else if (!_userContext.CurrentUser().Roles.Contains("RootAdmin"))
            {
                throw new Exception($"{nameof(ExportServerLogs)} api only available for users with root admin role");
            }

            TempContent zip = null;
            var tasks = new List<Task>();
            // Starts a fresh export log for this call, beginning with the request parameters.
            exportLog = new List<string>() { "CaseNumber: " + caseNumber + ", start: " + start.ToString(CultureInfo.CurrentCulture) + ", end: " + end.ToString(CultureInfo.CurrentCulture) + ", options: " + options };
            // The temp content is created in a work scope for the current user. Its DataLocation
            // decides where the work folder and zip go, and its ExternalPath is what the method
            // returns.
            _workScope.Work<ITempContentResource>(tc =>
            {
                zip = tc.Create("LogCollector_" + caseNumber + ".zip", 18000, true);
            }, _userContext);
            if (zip == null)
            {
                throw new PersistenceFailedException(() => "Temp content could not be created (null)");
            }

            // disk space for root
            long diskSpaceAvailable = DriveInfo.GetDrives().FirstOrDefault(x => zip.DataLocation.StartsWith(x.Name, StringComparison.CurrentCultureIgnoreCase))?.AvailableFreeSpace ?? 0;
            // Free space is taken from the first drive whose root prefixes DataLocation. No match
            // gives 0, which fails the 1,000,000-byte minimum below.
            log("Available diskspace:" + diskSpaceAvailable.ToString(CultureInfo.CurrentCulture));
            if (diskSpaceAvailable < 1000000)
            {
                throw new Exception("System disk almost full !");
            }
            // prepare folders
            var zipFolder = Directory.CreateDirectory(zip.DataLocation.Replace("LogCollector_" + caseNumber + ".zip", "zipfolder" + Path.DirectorySeparatorChar));
            // The work folder is DataLocation with the zip name swapped for "zipfolder\". For
            // example, "D:\Temp\a\LogCollector_123.zip" becomes "D:\Temp\a\zipfolder\". Names
            // below are appended straight to FullName and rely on that trailing separator.
            log("Zipfolder location: " + zipFolder.FullName);

            // info from about and qrs
            tasks.Add(GetAboutInfo(zipFolder.FullName));

            // Null or empty options become "", so none of the optional collectors run.
            options = string.IsNullOrEmpty(options) ? "" : options.ToLower(CultureInfo.CurrentCulture);

            // Windows event logs
            if (options.Contains("eventlog"))
            {
                tasks.Add(GetEventLog(start, end, zipFolder.FullName));
            }
            //export SystemInfo
            if (options.Contains("systeminfo"))
            {
                tasks.AddRange(GetMachineInfo(zipFolder.FullName));
            }

            //get centrals
            var nodes = _repositoryFactory.GetModelRepository<ServerNodeConfiguration>().GetAll().ToList();
            // Machine info for all nodes is written synchronously, before any per-node work is
            // queued.
            WriteContentToFile(_logExportCollectors.GetMachineInfo(nodes), zipFolder.FullName + "garvovexSenseMachineInfo");

            // One collector serves all nodes. It receives FileCopy, so log files are linked or
            // copied the same way as config files.
            var logExportLogfiles = new LogExportLogfiles(FileCopy, zipFolder.FullName, start, end, options.Contains("script") ? "Script":"");
            string archivedLogsRootFolder = null;
            nodes.ForEach(node =>
            {
                // Add config files
                tasks.Add(CopyConfigFiles(zipFolder.FullName + node.HostName, node.HostName));

                // Add Remote Files from nodes.
                tasks.Add(logExportLogfiles.LoadAndRead(@"\\" + node.HostName + @"\c$\ProgramData\Garvovex\Sense\Log"));

                tasks.Add(logExportLogfiles.GetLogsInFolder(@"\\" + node.HostName + @"\c$\ProgramData\NPrinting\Logs", node.HostName + @"\NPrintingLogs", false));

                tasks.Add(logExportLogfiles.GetLogsInFolder(@"\\" + node.HostName + @"\c$\ProgramData\Garvovex\Custom Data", node.HostName + @"\ConnectorLogs", false, "*"));

                // Unlike the two folders above, these .config files land directly in the host
                // folder.
                tasks.Add(logExportLogfiles.GetLogsInFolder(@"\\" + node.HostName + @"\c$\Program Files\Common Files\Garvovex\Custom Data", node.HostName, true, ".config", true));

                // get remotesystem info
                tasks.Add(Task.Run(() =>
                {
                   
                    // The host folder already exists here, because CopyConfigFiles for the same
                    // node, called above, creates it before its first await.
                    WriteContentToFile(_logExportCollectors.GetRemoteSystemInfo(node.HostName), zipFolder.FullName + @node.HostName + @"\SystemInfo.csv");
                }));

                // Archived logs are read once, using the first node's cluster setting. If that
                // setting is null, this check stays true and the next node fetches it again.
                if (archivedLogsRootFolder == null)
                {
                    var cluster = _repositoryFactory.GetModelRepository<ServiceCluster>().Get(node.ServiceCluster.ID);
                    archivedLogsRootFolder = cluster.Settings.SharedPersistenceProperties.ArchivedLogsRootFolder;
                    tasks.Add(logExportLogfiles.LoadAndRead(archivedLogsRootFolder));
                }

                log(node.HostName + @" remoteLogs:\\" + node.HostName + @"\c$\ProgramData\Garvovex\Sense\Log");
                log(node.HostName + @" archivedLogsRootFolder:" + archivedLogsRootFolder);
            });

            // Runs while the queued tasks continue. If any task faults, the WaitAll below throws
            // and no zip is written.
            var qrsAbout = GetQrsInfo(zipFolder.FullName);

            // wait for files
            Task.WaitAll(tasks.ToArray());

            // save logCollectorLog last
            File.WriteAllLines(zipFolder.FullName + "LogCollectorLog.txt", exportLog);

            // zip to user download
            var fileZip = isLocalRun ? "LogCollector" + DateTime.Now.ToString("s", DateTimeFormatInfo.InvariantInfo).Replace(":", ".") + ".zip" : zip.DataLocation;
            // A local run writes the archive to a relative file named with the sortable "s"
            // timestamp, with colons replaced by dots so the name is valid. Otherwise the archive
            // goes to the temp content's DataLocation.
            if (isLocalRun)
            {
                Console.WriteLine("Log collection ready, zipping data...");
            }
            // AddDirectory puts the folder's contents at the archive root. Symbolic links made by
            // FileCopy are read through here, so linked remote files are fetched at zip time.
            using (var zipFile = new Ionic.Zip.ZipFile(fileZip))
            {
                zipFile.AddDirectory(zipFolder.FullName);
                zipFile.Save();
            }
            if (isLocalRun)
            {
                Console.WriteLine("Log export can be found in " + fileZip);
            }

            // "&admin=false" is added only when is_elevated is exactly false. A null qrsAbout
            // makes the comparison false, so nothing is added.
            var additionalOptions = qrsAbout?.is_elevated == false ? "&admin=false" : "";
            return zip.ExternalPath + additionalOptions;
        }

    }
}
