/*
 * Gathers diagnostic data about the host machine and the repository service for a log export,
 * reshaping each source into anonymous objects with snake_case field names. Machine facts come
 * from WMI queries through GetObjectCollection, and GetValue and GetValueDate turn read failures
 * into error text or DateTime.MinValue rather than exceptions. Command-line tools run through
 * cmd.exe in RunProcessAsync, which fills one CmdLineResult holder per command with output, error
 * text, elapsed time and exit code. License, access, node, service and about data come from
 * callers and are reshaped, mostly falling back to the input or an error object when a read fails.
 * The only state kept between calls is the about resource passed to the constructor.
 */
using Newtonsoft.Json.Linq;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Repository.Core.Resource.Support
{
    public class LogExportCollectors : ILogExportCollectors
    {
        private readonly IAboutResource _aboutResource;
        /// <summary>
        /// Quoted hyphens keep the separator literal whatever the culture's date separator is, so
        /// for four-digit years this always renders to 10 characters, which ParseLefDateTimeString
        /// relies on.
        /// </summary>
        private const string LEF_DATE_FORMAT = "yyyy'-'MM'-'dd";
        /// <summary>
        /// Output shape for grace_start: millisecond precision, with T and Z written as literal
        /// characters.
        /// </summary>
        private const string DATAPOINT_FORMAT = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'";
        private const string REGEX_PATTERN_YYYY_MM_DD = @"(19|20)\d\d[- /.](0[1-9]|1[012])[- /.](0[1-9]|[12][0-9]|3[01])";
        /// <summary>
        /// Matches a "PRODUCTLEVEL;&lt;word characters&gt;;;" entry followed by a date whose year
        /// starts with 19 or 20, month 01–12 and day 01–31, separated by hyphen, space, slash or
        /// dot; the day is not checked against the month.
        /// </summary>
        private const string REGEX_PATTERN_PRODUCTLEVEL = @"PRODUCTLEVEL;\w*;;(19|20)\d\d[- /.](0[1-9]|1[012])[- /.](0[1-9]|[12][0-9]|3[01])";
        /// <summary>
        /// Same shape as the PRODUCTLEVEL pattern, but for a TIMELIMIT entry.
        /// </summary>
        private const string REGEX_PATTERN_TIMELIMIT = @"TIMELIMIT;\w*;;(19|20)\d\d[- /.](0[1-9]|1[012])[- /.](0[1-9]|[12][0-9]|3[01])";

        public LogExportCollectors(IAboutResource aboutResource)
        {
            _aboutResource = aboutResource;
        }

        private static ManagementObjectCollection GetObjectCollection(string scope, string queryString)
        {
            // A null scope lets the searcher use its default WMI namespace; otherwise the query
            // runs in the given namespace path.
            using (ManagementObjectSearcher searcher = (scope is null)
                ? new ManagementObjectSearcher(queryString)
                : new ManagementObjectSearcher(scope, queryString))
            {
                return searcher.Get();
            }
        }

        /// <summary>
        /// Returns null when the property holds null, and "*** Error: " plus the message when the
        /// read throws, including when obj itself is null because a query found no instance, or
        /// when the property name is unknown.
        /// </summary>
        private static string GetValue(ManagementObject obj, string propertyName)
        {
            try
            {
                return obj[propertyName]?.ToString();
            }
            catch (Exception ex)
            {
                return $"*** Error: {ex.Message}";
            }
        }

        /// <summary>
        /// Converts a DMTF datetime string to a local DateTime; a null object, a null property or
        /// malformed text all give DateTime.MinValue.
        /// </summary>
        private static DateTime GetValueDate(ManagementObject obj, string propertyName)
        {
            try
            {
                return ManagementDateTimeConverter.ToDateTime(obj[propertyName].ToString());
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// For example "log" becomes "log_&lt;new guid&gt;.json"; with renameFile false the name
        /// comes back unchanged and gets no .json extension.
        /// </summary>
        public string RandomizeFileName(string name, bool renameFile = true)
        {
            if (!renameFile) { return name; }
            return $"{name}_{Guid.NewGuid().ToString()}.json";
        }

        public dynamic GetStandardInfo()
        {
            return new { running_user = Environment.UserName, machine_name = Environment.MachineName,
                user_domain = Environment.UserDomainName };
        }

        public List<dynamic> GetWindowsServicesData()
        {
            var results = new List<dynamic>();
            // One row per installed service in the root\CIMV2 namespace.
            foreach (ManagementObject obj in GetObjectCollection(@"root\CIMV2", "SELECT DisplayName,Name,ProcessID,Status,Started,StartMode FROM Win32_Service").OfType<ManagementObject>())
            {
                // state carries the text of the Started flag, not Status, and exit_code is the
                // fixed text "0x0" for every row rather than a value read from WMI.
                results.Add(new
                {
                    display_name = GetValue(obj, "DisplayName"),
                    name = GetValue(obj, "Name"),
                    process_id = GetValue(obj, "ProcessId"),
                    status = GetValue(obj, "Status"),
                    state = GetValue(obj, "Started"),
                    start_mode = GetValue(obj, "StartMode"),
                    exit_code = "0x0"
                });
            }
            return results;
        }

        public List<dynamic> GetHotFixes()
        {
            var results = new List<dynamic>();
            // A null scope runs the query in the searcher's default namespace.
            foreach (ManagementObject obj in GetObjectCollection(null, "SELECT * FROM win32_quickfixengineering").OfType<ManagementObject>())
            {
                results.Add(new
                {
                    description = GetValue(obj, "Description"),
                    hot_fix = GetValue(obj, "HotFIxId"),
                    installed_on = GetValue(obj, "InstalledOn")
                });
            }
            return results;
        }

        public dynamic GetWin32OsData()
        {
            // Only the first processor and first operating system instance are read; if a query
            // returns none, the null makes every GetValue field error text and local_date_time
            // DateTime.MinValue.
            var processor = GetObjectCollection(null, "SELECT * FROM Win32_Processor").OfType<ManagementObject>().FirstOrDefault();
            var os = GetObjectCollection(null, "SELECT * FROM Win32_OperatingSystem").OfType<ManagementObject>().FirstOrDefault();
            return new
            {
                boot_device = GetValue(os, "BootDevice"),
                build_number = GetValue(os, "BuildNumber"),
                build_type = GetValue(os, "BuildType"),
                caption = GetValue(os, "Caption"),
                code_set = GetValue(os, "CodeSet"),
                country_code = GetValue(os, "CountryCode"),
                csd_version = GetValue(os, "CSDVersion"),
                cs_name = GetValue(os, "CSName"),
                current_time_zone = GetValue(os, "CurrentTimeZone"),
                description = GetValue(os, "Description"),
                free_physical_memory = GetValue(os, "FreePhysicalMemory"),
                free_space_in_paging_files = GetValue(os, "FreeSpaceInPagingFiles"),
                free_virtual_memory = GetValue(os, "FreeVirtualMemory"),
                local_date_time = GetValueDate(os, "LocalDateTime"),
                locale = GetValue(os, "Locale"),
                manufacturer = GetValue(os, "Manufacturer"),
                name = GetValue(os, "Name"),
                organization = GetValue(os, "Organization"),
                os_architecture = GetValue(os, "OSArchitecture"),
                os_language = GetValue(os, "OSLanguage"),
                product_type = GetValue(os, "ProductType"),
                service_pack_major_version = GetValue(os, "ServicePackMajorVersion"),
                service_pack_minor_version = GetValue(os, "ServicePackMinorVersion"),
                system_device = GetValue(os, "SystemDevice"),
                system_directory = GetValue(os, "SystemDirectory"),
                system_drive = GetValue(os, "SystemDrive"),
                total_swap_space_size = GetValue(os, "TotalSwapSpaceSize"),
                total_virtual_memory_size = GetValue(os, "TotalVirtualMemorySize"),
                total_visible_memory_size = GetValue(os, "TotalVisibleMemorySize"),
                version = GetValue(os, "Version"),
                data_execution_prevention_available = GetValue(os, "DataExecutionPrevention_Available"),
                firmware = GetValue(processor, "VirtualizationFirmwareEnabled"),
                virtual_monitor = GetValue(processor, "VMMonitorModeExtensions"),
                slat = GetValue(processor, "SecondLevelAddressTranslationExtensions")
            };
        }

        public List<dynamic> GetWmiPageFileData()
        {
            var results = new List<dynamic>();
            // One row per page file; exit_code is again a constant, not a WMI value.
            foreach (ManagementObject obj in GetObjectCollection(@"root\CIMV2", "SELECT * FROM Win32_PageFileUsage").OfType<ManagementObject>())
            {
                results.Add(new
                {
                    name = GetValue(obj, "Name"),
                    allocated_size = GetValue(obj, "AllocatedBaseSize"),
                    caption = GetValue(obj, "Caption"),
                    current_usage = GetValue(obj, "CurrentUsage"),
                    description = GetValue(obj, "Description"),
                    install_date = GetValue(obj, "InstallDate"),
                    peak_usage = GetValue(obj, "PeakUsage"),
                    status = GetValue(obj, "Status"),
                    temp_page_file = GetValue(obj, "TempPageFile"),
                    exit_code = "0x0"
                });
            }
            return results;
        }

        /// <summary>
        /// Mutable holder shared between the caller and RunProcessAsync: the caller sets Cmd and
        /// Name, and the process callbacks or the catch block write the rest.
        /// </summary>
        private class CmdLineResult
        {
            public string Cmd { get; set; }
            public string Name { get; set; }
            public string Result { get; set; }
            public string Error { get; set; }
            public bool RunComplete { get; set; }
            /// <summary>
            /// -1 means no exit code was recorded, for example when the process could not be
            /// started.
            /// </summary>
            public int CmdExitCode { get; set; } = -1;
        }

        /// <summary>
        /// The method runs synchronously until its final await, because WaitForExit(60000) blocks,
        /// so the calling thread waits up to 60 seconds per command before the task is even
        /// returned. The exit code arrives through the TaskCompletionSource, which the Exited
        /// handler or the catch block completes.
        /// </summary>
        private static async Task<int> RunProcessAsync(CmdLineResult cmdLine)
        {
            var tcs = new TaskCompletionSource<int>();
            StringBuilder output = new StringBuilder();
            StringBuilder error = new StringBuilder();

            var timer = new Stopwatch();

            try
            {
                // Going through cmd.exe /c lets the shell parse pipes and quoting inside Cmd; both
                // streams are decoded with the current culture's OEM code page, the one console
                // tools write in.
                var process = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = @"C:\Windows\System32\cmd.exe",
                        Arguments = "/c " + cmdLine.Cmd,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        StandardOutputEncoding = Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.OEMCodePage),
                        StandardErrorEncoding = Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.OEMCodePage)
                    },
                    EnableRaisingEvents = true
                };

                // EnableRaisingEvents must be true for this handler to fire. Result, Error and
                // RunComplete are filled here, so they stay at their defaults until the process
                // has exited; one that ended by itself (its timer still running) has its output
                // read to the end first.
                process.Exited += (s, ea) =>
                {
                    // The untimed WaitForExit waits until the redirected streams reach end of
                    // file, so late output lines are not lost; after a timeout the timer is
                    // already stopped and this wait is skipped.
                    if (timer.IsRunning) process.WaitForExit();
                    timer.Stop();

                    cmdLine.Result = output.ToString();
                    // With no stderr text and 250 ms elapsed, Error becomes "None - Timer(ms):
                    // 250".
                    cmdLine.Error = ((error.Length > 0) ? error.ToString() : "None") + " - Timer(ms): " + timer.ElapsedMilliseconds.ToString();
                    cmdLine.RunComplete = true;
                    tcs.SetResult(process.ExitCode);
                    cmdLine.CmdExitCode = process.ExitCode;
                };

                // Set the messagehandlers
                process.OutputDataReceived += (s, e) =>
                {
                    // A null Data marks end of stream, and empty lines are dropped too, so blank
                    // lines in a tool's output do not appear in Result.
                    if (!string.IsNullOrEmpty(e.Data))
                    {
                        output.AppendLine(e.Data);
                    }
                };
                process.ErrorDataReceived += (s, e) =>
                {
                    if (!string.IsNullOrEmpty(e.Data))
                    {
                        error.AppendLine(e.Data);
                    }
                };

                if (!process.Start())
                {
                    throw new InvalidOperationException("Could not start process: " + process);
                }

                // Timing starts only after a successful start, and whether the timer is still
                // running later tells the Exited handler if the process ended by itself.
                timer.Start();

                // Start reading the output.
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();

                // 60000 ms is a 60-second limit. On timeout the timer is stopped first, so the
                // Exited handler raised by Kill skips its wait and reports the time at timeout;
                // the timeout line added to error then appears in Error ahead of the timer suffix.
                if (!process.WaitForExit(60000))
                {
                    timer.Stop();

                    error.AppendLine("Process Timeout: responding:" + process.Responding.ToString() + ", HasExited:" + process.HasExited.ToString() + ", Handles: " + process.HandleCount.ToString() + ", Timer(ms):" + timer.ElapsedMilliseconds.ToString());
                    process.Kill();
                }

                // Completes only once the Exited handler has set the result.
                return await tcs.Task;
            }
            catch (Exception ex)
            {
                // Exception text, such as a failed start, becomes Error; Result stays null,
                // RunComplete false and CmdExitCode -1 unless the Exited handler already ran.
                cmdLine.Error = ex.ToString();
                tcs.SetResult(-1);
                return await tcs.Task;
            }
        }

        public List<dynamic> GetRemoteSystemInfo(string hostName)
        {
            // Keeps only letters, digits, underscore, dot, hyphen, colon and square brackets, so
            // spaces and cmd operators such as & or | cannot reach the command line; "srv01 & dir"
            // becomes "srv01dir". A null host gives an empty name after /S.
            string safeHostName = Regex.Replace(hostName ?? string.Empty, @"[^\w.\-:\[\]]", string.Empty);
            var systemInfo = new CmdLineResult { Name = "System Information", Cmd = @"C:\Windows\System32\systeminfo.exe /S " + safeHostName + " /FO CSV" };
            // Blocks until systeminfo ends or hits the 60-second limit.
            Task.WaitAll(RunProcessAsync(systemInfo));
            return new List<dynamic>() { systemInfo };
        }

        public List<dynamic> GetSystemInfo()
        {
            // Makes threads in the current application domain see a WindowsPrincipal for the
            // process's Windows identity when Thread.CurrentPrincipal is read.
            Thread.GetDomain().SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
            // Each entry is one command labelled by Name; the pipes into find only work because
            // RunProcessAsync hands the text to cmd.exe, and doubled quotes are verbatim-string
            // escapes that yield single quote characters.
            List<CmdLineResult> results = new List<CmdLineResult>()
            {
                new CmdLineResult { Name = "WhoAmI", Cmd = @"C:\Windows\System32\whoami.exe" },
                new CmdLineResult { Name = "Port status", Cmd = @"C:\Windows\System32\netstat.exe -anob" },
                new CmdLineResult { Name = "Process Info", Cmd = @"C:\Windows\System32\tasklist.exe /v" },
                new CmdLineResult { Name = "Firewall Info", Cmd = @"C:\Windows\System32\netsh.exe advfirewall show allprofiles" },
                new CmdLineResult { Name = "Network Info", Cmd = @"C:\Windows\System32\ipconfig.exe /all" },
                new CmdLineResult { Name = "IIS Status", Cmd = @"C:\Windows\System32\iisreset.exe /status" },
                new CmdLineResult { Name = "Proxy Activated", Cmd = @"C:\Windows\System32\reg.exe query ""HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Internet Settings"" | find /i ""ProxyEnable""" },
                new CmdLineResult { Name = "Proxy Server", Cmd = @"C:\Windows\System32\reg.exe query ""HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Internet Settings"" | find /i ""proxyserver"" " },
                new CmdLineResult { Name = "Proxy AutoConfig", Cmd = @"C:\Windows\System32\reg.exe query ""HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Internet Settings"" | find /i ""AutoConfigURL"" " },
                new CmdLineResult { Name = "Proxy Override", Cmd = @"C:\Windows\System32\reg.exe query ""HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Internet Settings"" | find /i ""ProxyOverride"" " },
                new CmdLineResult { Name = "Internet Connection", Cmd = @"C:\Windows\System32\ping.exe google.com" },
                new CmdLineResult { Name = "Drive Mappings", Cmd = @"C:\Windows\System32\net.exe use" },
                new CmdLineResult { Name = "Drive Info", Cmd = @"C:\Windows\System32\wbem\wmic.exe /OUTPUT:STDOUT logicaldisk get size,freespace,caption" },
                new CmdLineResult { Name = "Localgroup Administrators", Cmd = @"C:\Windows\System32\net.exe localgroup ""Administrators""" },
                new CmdLineResult { Name = "Localgroup Sense Service Users", Cmd = @"C:\Windows\System32\net.exe localgroup ""Garvovex Sense Service Users""" },
                new CmdLineResult { Name = "Localgroup Performance Monitor Users", Cmd = @"C:\Windows\System32\net.exe localgroup ""Performance Monitor users""" },
                new CmdLineResult { Name = "Localgroup Qv Administrators", Cmd = @"C:\Windows\System32\net.exe localgroup ""GarvovexView Administrators""" },
                new CmdLineResult { Name = "Localgroup Qv Api", Cmd = @"C:\Windows\System32\net.exe localgroup ""GarvovexView Management API""" },
                new CmdLineResult { Name = "System Information", Cmd = @"C:\Windows\System32\systeminfo.exe" },
                new CmdLineResult { Name = "Program List", Cmd = @"C:\Windows\System32\wbem\wmic.exe /OUTPUT:STDOUT product get name,version,vendor" },
                new CmdLineResult { Name = "Service List", Cmd = @"C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe -command ""gwmi win32_service | select Started, name, startname""" },
                new CmdLineResult { Name = "Group Policy", Cmd = @"C:\Windows\System32\gpresult.exe /z" },
                new CmdLineResult { Name = "Local Policies - User Rights Assignment", Cmd = @"C:\Windows\System32\secedit.exe /export /areas USER_RIGHTS /cfg" },
                new CmdLineResult { Name = "Local Policies - Security Options", Cmd = @"C:\Windows\System32\secedit.exe /export /areas" },
                new CmdLineResult { Name = "Certificate - Current User(Personal)", Cmd = @"C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe -command ""Get-ChildItem -Recurse Cert:\currentuser\my | Format-list""" },
                new CmdLineResult { Name = "Certificate - Current User(Trusted Root)", Cmd = @"C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe -command ""Get-ChildItem -Recurse Cert:\currentuser\Root | Format-list""" },
                new CmdLineResult { Name = "Certificate - Local Computer(Personal)", Cmd = @"C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe -command ""Get-ChildItem -Recurse Cert:\localmachine\my | Format-list""" },
                new CmdLineResult { Name = "Certificate - Local Computer(Trusted Root)", Cmd = @"C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe -command ""Get-ChildItem -Recurse Cert:\localmachine\Root | Format-list""" },
                new CmdLineResult { Name = "HotFixes", Cmd = @"C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe -command ""$FormatEnumerationLimit=-1; $Session = New-Object -ComObject \""Microsoft.Update.Session\"";$Searcher = $Session.CreateUpdateSearcher();$historyCount = $Searcher.GetTotalHistoryCount();$Searcher.QueryHistory(0, $historyCount) | Select-Object Title, Description, Date, @{name=\""Operation\""; expression={switch($_.operation){1 {\""Installation\""}; 2 {\""Uninstallation\""}; 3 {\""Other\""}}}} | out-string -Width 1024""" },
                new CmdLineResult { Name = "UrlAclList", Cmd = @"C:\Windows\System32\netsh.exe http show urlacl" },
                new CmdLineResult { Name = "PortCertList", Cmd = @"C:\Windows\System32\netsh.exe http show sslcert" }
            };

            // Since each RunProcessAsync call blocks until its process exits or times out,
            // building this array runs the commands one after another in list order, and WaitAll
            // only gathers tasks that are already done; the worst case is about 60 seconds per
            // command.
            Task.WaitAll(results.Select(RunProcessAsync).Cast<Task>().ToArray());
            // The holders themselves are returned, in list order, with output, error text and exit
            // code filled in.
            return results.Select(x => (dynamic)x).ToList();
        }

        public dynamic GetCalInfo(AccessTypeOverview info)
        {
            try
            {
                // A missing UserAccess, LoginAccess, ProfessionalAccess or AnalyzerAccess gives 0
                // for its fields, and the session fields are always 0 as doubles.
                return new
                {
                    total_tokens = info.TotalTokens,
                    available_tokens = info.AvailableTokens,
                    cal_allocated = info.UserAccess?.AllocatedTokens ?? 0,
                    cal_used = info.UserAccess?.UsedTokens ?? 0,
                    cal_quarantine = info.UserAccess?.QuarantinedTokens ?? 0,
                    login_allocated = info.LoginAccess?.AllocatedTokens ?? 0,
                    login_used = info.LoginAccess?.UsedTokens ?? 0,
                    login_quarantine = info.LoginAccess?.UnavailableTokens ?? 0,
                    session_allocated = (double)0,
                    session_used = (double)0,
                    session_quarantine = (double)0,
                    professional_allocated = info.ProfessionalAccess?.Allocated ?? 0,
                    professional_used = info.ProfessionalAccess?.Used ?? 0,
                    professional_quarantine = info.ProfessionalAccess?.Quarantined ?? 0,
                    analyzer_allocated = info.AnalyzerAccess?.Allocated ?? 0,
                    analyzer_used = info.AnalyzerAccess?.Used ?? 0,
                    analyzer_quarantine = info.AnalyzerAccess?.Quarantined ?? 0
                };
            }
            catch (Exception ex)
            {
                // A null info throws on TotalTokens and lands here, returning the exception
                // together with the input.
                return new { errors = ex, obj = info };
            }
        }

        private DateTime ParseLefDateTimeString(Match match)
        {            
            // A failed match gives DateTime.MaxValue, so the comparison in ExtractLicenseInfo
            // picks the other date.
            if (!match.Success) { return DateTime.MaxValue; }

            // Today's date in LEF_DATE_FORMAT is 10 characters for a four-digit year; because the
            // patterns end with the date, the last 10 characters of the match are the date part.
            int dateLength = DateTime.UtcNow.ToString(LEF_DATE_FORMAT, CultureInfo.CurrentCulture).Length;
            // The exact format accepts hyphens only, so a match that used a space, slash or dot as
            // separator fails to parse and also becomes DateTime.MaxValue.
            if (!DateTime.TryParseExact(match.Value.Substring( match.Value.Length - dateLength, dateLength),
                LEF_DATE_FORMAT,
                CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeLocal,
                out DateTime productlevelDate))
            {
                productlevelDate = DateTime.MaxValue;
            };
            // Drops any time part; for DateTime.MaxValue this gives midnight of its last day.
            return productlevelDate.Date;
        }

        /// <summary>
        /// Returns null for a null license, and the license object unchanged when Lef is empty or
        /// holds neither entry; otherwise a summary object.
        /// </summary>
        public dynamic ExtractLicenseInfo(License license)
        {
            if (license is null) { return null; }

            string graceStart = license.Lef;
            if (graceStart.Length <= 0) { return license; }

            Match productlevelMatch = Regex.Match(graceStart, REGEX_PATTERN_PRODUCTLEVEL);
            Match timelimitMatch = Regex.Match(graceStart, REGEX_PATTERN_TIMELIMIT);

            if (!productlevelMatch.Success && !timelimitMatch.Success) { return license;  }

            DateTime productlevelDate = ParseLefDateTimeString(productlevelMatch);
            DateTime timelimitDate = ParseLefDateTimeString(timelimitMatch);

            // grace_start is the earlier of the two dates, so a missing or unparseable entry loses
            // to the other; if both fail, the date part of DateTime.MaxValue is written. The
            // booleans become 1 or 0.
            return new
            {
                grace_start = (productlevelDate > timelimitDate ? timelimitDate : productlevelDate ).ToString(DATAPOINT_FORMAT, CultureInfo.CurrentCulture),
                serial = license.Serial,
                is_expired = license.IsExpired ? 1 : 0,
                expire_reason = license.ExpiredReason,
                is_blacklisted = license.IsBlacklisted ? 1 : 0
            };
        }

        public dynamic GetQrsAbout()
        {
            // GetAbout is called outside the try, so its exceptions reach the caller instead of
            // the error object.
            var about = _aboutResource.GetAbout();
            try
            {
                // is_elevated checks the current process identity against the built-in
                // Administrators role, which under User Account Control depends on whether the
                // token is elevated.
                var principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());                

                return new
                {
                    build_version = about.BuildVersion,
                    build_date = about.BuildDate,
                    database_provider = about.DatabaseProvider,
                    node_type = about.NodeType.ToString(),
                    central_node = !about.RequiresBootstrap,
                    is_elevated = principal.IsInRole(WindowsBuiltInRole.Administrator)
                };
            }
            catch (Exception ex)
            {
                // Any failure while building the object, such as a null about, returns the
                // exception with the about data.
                return new { errors = ex, obj = about };
            }
        }

        /// <summary>
        /// Runs as an iterator: nothing is read until enumeration, each enumeration builds new
        /// objects, and a null list yields nothing. A missing service cluster gives Guid.Empty.
        /// </summary>
        public IEnumerable<dynamic> GetMachineInfo(List<ServerNodeConfiguration> nodes)
        {
            foreach (var node in nodes ?? new List<ServerNodeConfiguration>())
            {
                yield return new
                {
                    host_name = node.HostName,
                    service_cluster_id = node?.ServiceCluster?.ID ?? Guid.Empty,
                    name = node.Name,
                    is_central_node = node.IsCentral,
                    node_purpose = node.NodePurpose.ToString(),
                    modified_date = node.ModifiedDate
                };
            }
        }

        /// <summary>
        /// Expects serviceStatus, its ServerNodeConfiguration and that node's ServiceCluster to be
        /// set; a null one throws to the caller.
        /// </summary>
        public dynamic GetServiceStatus(ServiceStatus serviceStatus)
        {
            return new
            {
                service = serviceStatus.ServiceType.ToString(),
                host_name = serviceStatus.ServerNodeConfiguration.HostName,
                service_cluster_id = serviceStatus.ServerNodeConfiguration.ServiceCluster.ID,
                status = serviceStatus.ServiceState.ToString(),
                modified_date = serviceStatus.ModifiedDate
            };
        }

        /// <summary>
        /// Members are read by late binding; if any read throws, the input is returned unchanged.
        /// </summary>
        public dynamic GetAboutSystemInfo(dynamic obj)
        {
            try
            {
                return new
                {
                    sense_id = obj.senseId,
                    version = obj.version,
                    deployment_type = obj.deploymentType,
                    release_label = obj.releaseLabel,
                    product_name = obj.productName,
                    copy_right_year_range = obj.copyrightYearRange
                };
            }
            catch (Exception errors)
            {
                return obj;
            }
        }

        public dynamic GetAboutComponents(dynamic components)
        {
            try
            {
                // The cast fails for input that is not enumerable, and ToList forces every member
                // read inside the try, so any failure is caught and the input returned as is.
                return ((IEnumerable<object>)components).Select(x => (dynamic)new { component = ((dynamic)x).component, version = ((dynamic)x).version }).ToList();
            }
            catch (Exception errors)
            {
                return (dynamic)components;
            }
        }
    }
}
