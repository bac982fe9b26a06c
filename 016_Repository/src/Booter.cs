/*
 * Turns a first argument such as @boot[service:stop/uninstall/install/start] into Windows service
 * management for the repository service. Booter.Handle parses the switch into ServiceTasks flags
 * and passes the remaining arguments to Service.Handle, which runs the tasks in flag order.
 * Install and Uninstall run AssemblyInstaller over the running assembly and share installer state
 * through an .InstallState file beside it. Start and Stop find the service by name and block until
 * it reaches the target status.
 */
namespace Repository
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration.Install;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.ServiceProcess;
    using System.Threading;
    using Garvovex.Sense.ExtendedFramework.Extensions;

    internal static class Booter
    {
        private const string BOOT_ARGUMENT_KEY = "@boot";
        private const string SERVICE_SECTION_KEY = "service";

        public static bool Handle(string[] args)
        {
            if (args.Length < 1 || !args[0].StartsWith(BOOT_ARGUMENT_KEY, StringComparison.OrdinalIgnoreCase))
                return false;

            var firstArgument = args[0];
            args = args.Skip(1).ToArray();

            // Rejects anything that is not the key followed directly by '[' and ending in ']';
            // @boot[] passes this check but yields no tasks and returns false below.
            if (firstArgument.Length <= BOOT_ARGUMENT_KEY.Length + 1 ||
                firstArgument[BOOT_ARGUMENT_KEY.Length] != '[' ||
                firstArgument[firstArgument.Length - 1] != ']')
                return false;

            var serviceTasks = ServiceTasks.None;

            // Takes the text between the brackets, lower-cases it and splits it into
            // comma-separated sections, so @boot[service:stop,service:start] and
            // @boot[service:stop/start] select the same tasks.
            var actionArray = firstArgument
                .Substring(BOOT_ARGUMENT_KEY.Length + 1, firstArgument.Length - BOOT_ARGUMENT_KEY.Length - 2).ToLowerInvariant()
                .Split(new [] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var subAction in actionArray)
            {
                var splitted = subAction.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

                // Sections with another name, or with nothing after the colon, are skipped.
                if (splitted[0] == SERVICE_SECTION_KEY && splitted.Length >= 2)
                {
                    foreach (var serviceAction in splitted[1].Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // Unknown names are ignored; because Enum.TryParse also accepts numbers, a
                        // value such as 3 adds both Stop and Uninstall.
                        if (Enum.TryParse(serviceAction, true, out ServiceTasks subAct))
                            serviceTasks = serviceTasks | subAct;
                    }
                }
            }

            if (serviceTasks == ServiceTasks.None)
                return false;

            Service.Handle(serviceTasks, args);
            return true;
        }

        /// <summary>
        /// Each task is its own bit so several can be combined in one switch.
        /// </summary>
        [Flags]
        private enum ServiceTasks
        {
            None = 0,
            Stop = 1,
            Uninstall = 1 << 1,
            Install = 1 << 2,
            Start = 1 << 3
        }

        private static class Service
        {
            public static void Handle(ServiceTasks serviceTasks, string[] args)
            {
                // Ordering by numeric value runs the tasks as Stop, Uninstall, Install, Start,
                // however the switch listed them, so one switch can reinstall and restart the
                // service.
                var orderedTasks = serviceTasks.AsList().OrderBy(x => (int)x);

                foreach (var task in orderedTasks)
                {
                    switch (task)
                    {
                        case ServiceTasks.Stop:
                            Stop();
                            break;

                        case ServiceTasks.Uninstall:
                            Uninstall();
                            break;

                        case ServiceTasks.Install:
                            Install();
                            break;

                        case ServiceTasks.Start:
                            // Arguments ending in standalone are dropped before the rest become
                            // the service's start parameters.
                            Start(args.Where(x => !x.EndsWith("standalone", StringComparison.OrdinalIgnoreCase)).ToArray());
                            break;

                        case ServiceTasks.Stop | ServiceTasks.Uninstall:
                            //NOOP
                            break;
                    }
                }
            }

            private static void Start(string[] args)
            {
                // Does nothing unless the service is registered and currently Stopped.
                var service = ServiceController.GetServices().FirstOrDefault(sc => sc.ServiceName == "GarvovexSenseRepositoryService");

                if (service == null || service.Status != ServiceControllerStatus.Stopped)
                    return;

                service.Start(args);
                // Blocks with no timeout until the service reports Running; a service that falls
                // back to Stopped on the way fails the start.
                WaitForServiceStatus(service, ServiceControllerStatus.Running);
            }

            private static void Stop()
            {
                var service = ServiceController.GetServices().FirstOrDefault(sc => sc.ServiceName == "GarvovexSenseRepositoryService");

                // Only a Running service is stopped; any other status, including a pending one, is
                // left alone.
                if (service == null || service.Status != ServiceControllerStatus.Running)
                    return;

                service.Stop();
                WaitForServiceStatus(service, ServiceControllerStatus.Stopped);
            }

            private static void Install()
            {
                if (ServiceController.GetServices().Any(sc => sc.ServiceName == "GarvovexSenseRepositoryService"))
                    return;

                using (var installer = new AssemblyInstaller(Assembly.GetExecutingAssembly(), null) { UseNewContext = true })
                {
                    // The installers record into this dictionary during Install, and the same
                    // dictionary goes to Commit or Rollback.
                    IDictionary savedState = new Hashtable();
                    var committed = false;

                    try
                    {
                        installer.Install(savedState);
                        installer.Commit(savedState);
                        // After this point a failure no longer rolls back: if writing the state
                        // file fails, the service stays installed and the exception still
                        // propagates.
                        committed = true;

                        var serializer = new DataContractSerializer(typeof(IDictionary));
                        // Kept on disk so a later Uninstall, in another process, can hand the
                        // state back to the installers.
                        using (var stream = File.Create(GetServiceInstallerSavedStateFileName()))
                        {
                            serializer.WriteObject(stream, savedState);
                        }
                    }
                    catch
                    {
                        // Errors from rollback are swallowed so the first failure is the one
                        // reported.
                        if (!committed)
                            try { installer.Rollback(savedState); } catch {}
                        throw;
                    }
                }
            }

            private static void Uninstall()
            {
                if (ServiceController.GetServices().All(sc => sc.ServiceName != "GarvovexSenseRepositoryService"))
                    return;

                IDictionary savedState = null;
                var savedStateFileName = GetServiceInstallerSavedStateFileName();

                if (File.Exists(savedStateFileName))
                {
                    var serializer = new DataContractSerializer(typeof(IDictionary));

                    using (var stream = File.OpenRead(savedStateFileName))
                    {
                        savedState = (IDictionary)serializer.ReadObject(stream);
                    }
                }

                using (var installer = new AssemblyInstaller(Assembly.GetExecutingAssembly(), null) { UseNewContext = true })
                {
                    try
                    {
                        // Failures are swallowed, so the method returns normally whether or not
                        // the service was removed.
                        installer.Uninstall(savedState);
                    }
                    catch { }
                }
            }

            /// <summary>
            /// Polls every 100 ms; Refresh is needed because a ServiceController reports a cached
            /// status until refreshed. There is no timeout.
            /// </summary>
            private static void WaitForServiceStatus(ServiceController serviceController, ServiceControllerStatus status)
            {
                while (serviceController.Status != status)
                {
                    Thread.Sleep(100);
                    serviceController.Refresh();
                    if (status == ServiceControllerStatus.Running && serviceController.Status == ServiceControllerStatus.Stopped)
                        throw new InvalidOperationException("The service stopped before it was running.");
                }
            }

            private static string GetServiceInstallerSavedStateFileName()
            {
                var assembly = Assembly.GetExecutingAssembly();
                // The file shares the assembly's base name, so Repository.exe gets
                // Repository.InstallState in the same folder.
                return Path.Combine(Path.GetDirectoryName(assembly.Location), Path.GetFileNameWithoutExtension(assembly.Location) + ".InstallState");
            }
        }
    }
}
