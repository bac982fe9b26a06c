/*
 * Hosts the repository process either as a Windows service or as a standalone process, chosen from
 * the command-line arguments. Main registers a process-wide unhandled-exception handler, sets the
 * shared localization resource managers and returns early when Booter.Handle reports it handled
 * the arguments. Otherwise it builds a QRSService and runs it. In both modes a separate startup
 * thread builds an Autofac container, configures logging, stores a logger in the static _systemLog
 * for the exception handler, sets up migrations, and runs the resolved IQRSMain with the collected
 * arguments and a terminate callback. Standalone mode waits for that thread, while service mode
 * returns from OnStart at once.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using Autofac;
using Garvovex.RulesEngine;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Communication;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Logging.Configuration;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Core.Migrations.Support;
using Repository.Domain;
using Repository.Localization;

// ReSharper disable once CheckNamespace

namespace Repository
{
    public interface IQRSMain
    {
        void Run(string[] args, Action<int> terminate);

        void Stop(string reason);
    }

    public class QRSService : ServiceBase
    {
        internal const string SERVICE_NAME = "GarvovexSenseRepositoryService";

        private string[] _mainArgs;
        private IQRSMain _qrsMain;
        private static IQSLog _systemLog;
        private System.ComponentModel.IContainer components;

        public QRSService(string[] mainArgs)
        {
            InitializeComponent();

            // A null argument array becomes empty so the LINQ in RunInStandaloneMode and the
            // Concat in ApplyServiceStartParameters never see null.
            _mainArgs = mainArgs ?? new string[0];
        }

        [MTAThread]
        [SuppressMessage(
            "Microsoft.Reliability",
            "CA2000",
            Justification =
                "We don't want to dispose the QRSService instance. Instead we want't it to live as long as the application is running.")]
        public static void Main(string[] args)
        {
            // Registered before anything else so failures during the rest of startup are reported;
            // until Start sets _systemLog they only reach FailFast, not the log.
            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledExceptionHandler;

            // inject the correct resource manager to prevent circular dependency between libraries 
            LocalizedResource.ResourceManager = QRS.ResourceManager;
            UdcLocalizedResource.ResourceManager = QRS.ResourceManager;
            // Mono's System.Data lacks the ODBC schema metadata the ODBC user directory connector reads
            System.Data.Odbc.OdbcMetaDataResource.Register();

            // if bootstrap was required and run
            if (Booter.Handle(args))
            {
                return;
            }

            var service = new QRSService(args);
            service.Run();
        }

        public void Run()
        {
            if (RunInStandaloneMode())
            {
                RunAsStandalone();
            }
            else
            {
                RunAsService();
            }
        }

        /// <summary>
        ///     Determine if running mode is standalone based on main argument.
        /// </summary>
        /// <returns>true if the process is to run standalone</returns>
        private bool RunInStandaloneMode()
        {
            // Each argument is lowercased, arguments rejected by StripFlagChar are dropped, and
            // the name before '=' is compared: "-Standalone" becomes "standalone" and matches,
            // while "/port=8080" becomes "port" and does not.
            return _mainArgs.Select(arg => arg.ToLowerInvariant())
                .Select(arg =>
                {
                    if (!QRSMain.Arguments.StripFlagChar(ref arg))
                    {
                        return null;
                    }

                    return
                        arg; // whatever is left after stripping the flag character at the beginning of the argument, for instance "port=8080"
                })
                .Where(arg => arg != null)
                .Select(arg => arg.Split('=').First()) // extract "port" from "port=8080"
                .Any(arg => arg == "standalone" ||
                            arg == "bootstrap"
                    ); // it doesn't matter if user entered the flag character ('/' or '-') or not. We always remove it to test
        }

        private void RunAsStandalone()
        {
            // Standalone termination ends the whole process with the exit code that IQRSMain
            // passes to terminate.
            InitializeStartup(exitCode => Environment.Exit(exitCode), true);
        }

        private void RunAsService()
        {
            ServiceBase.Run(this);
        }

        protected override void OnStart(string[] args)
        {
            // Must run before InitializeStartup, because the startup thread reads _mainArgs.
            ApplyServiceStartParameters(args);
            // The exit code is ignored here; terminating just stops the service, and OnStart
            // returns without waiting for the thread.
            InitializeStartup(_ => Stop(), false);
        }

        private void ApplyServiceStartParameters(string[] args)
        {
            // Service start parameters are appended after the original Main arguments.
            _mainArgs = _mainArgs
                .Concat(args ?? new string[0])
                .ToArray();
        }

        private void InitializeStartup(Action<int> terminate, bool runAsStandalone)
        {
            var startupThread = new Thread(() => Start(terminate));

            startupThread.Start();

            if (runAsStandalone)
            {
                startupThread.Join(); // wait for thread to exit to terminate the process
            }
        }

        protected override void OnStop()
        {
            // _qrsMain stays null until the startup thread resolves it, so an earlier stop request
            // does nothing here.
            _qrsMain?.Stop("stopped by Windows service manager");
        }

        private void Start(Action<int> terminate)
        {
            // The container and the objects it disposes end their lifetime when _qrsMain.Run
            // returns.
            using (var container = IoCContainer.CreateContainer())
            {
                var createLogConfigurationUtil =
                    container.Resolve<Func<string, IConfigurationUtil>>();
                // The log manager factory is invoked with the Repository service configuration
                // before IQSLogManager is resolved for the fail-fast logger.
                container.Resolve<Func<IConfigurationUtil, IQSLogManager>>()
                    .Invoke(createLogConfigurationUtil(Garvovex.Sense.Communication.Communication.GarvovexSenseService.Repository.ToString()));

                InitializeFailFastLogging(container);
                MigrationIoc.Setup((ILifetimeScope) container.Resolve(typeof(ILifetimeScope)));

                _qrsMain = container.Resolve<IQRSMain>();

                _qrsMain.Run(_mainArgs, terminate);
            }
        }

        private void InitializeFailFastLogging(IContainer container)
        {
            _systemLog = container.Resolve<IQSLogManager>().GetLogger(Facility.LoggingService, GetType());
        }

        private static void AppDomainUnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = (Exception) e.ExceptionObject;
            // For an exception wrapping an inner one with message "x", the text is "Unhandled
            // exception: x", a newline, then the full outer exception text.
            var exceptionText = "Unhandled exception: " + (ex.InnerException?.Message ?? ex.Message) + "\n" +
                                e.ExceptionObject;

            // The finally block lets FailFast still run when logging itself throws.
            try
            {
                LogFailFast(exceptionText);
            }
            finally
            {
                // Fail fast if terminating
                if (e.IsTerminating)
                {
                    Environment.FailFast(exceptionText);
                }
            }
        }

        private static void LogFailFast(string message)
        {
            // Does nothing before InitializeFailFastLogging has set the logger.
            _systemLog?.Error(message);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ServiceName = SERVICE_NAME;
        }

        #endregion
    }
}
