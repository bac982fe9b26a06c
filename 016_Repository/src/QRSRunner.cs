/*
 * Starts the repository process either in place or as a Windows service, chosen from its
 * command-line arguments. The constructor wires migration support to the container scope and
 * installs a last-chance handler for unhandled exceptions. Run builds the QRSMain before
 * branching, so RunCore and StopCore can forward to it in either mode.
 */
using System;
using System.Configuration.Install;
using System.Linq;
using System.ServiceProcess;
using Autofac;
using Garvovex.Sense.Logging;
using Repository.Core.Migrations.Support;

namespace Repository
{
    internal class QRSRunner : IQRSRunner
    {
        private readonly IQSLog _log;
        private readonly IQRSMainFactory _mainFactory;
        private IQRSMain _qrsMain;

        public QRSRunner(IQSLogManager logManager, IQRSMainFactory mainFactory, ILifetimeScope lifetimeScope)
        {
            _log = logManager.GetLogger(Facilities.Main, GetType());
            _mainFactory = mainFactory;

            // Done once per runner, before any QRSMain exists, so migration code can resolve
            // services from this lifetime scope.
            MigrationIoc.Setup(lifetimeScope);

            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledExceptionHandler;
        }

        public void Run(string[] mainArgs)
        {            
            try
            {
                // For example, "/Standalone=1" is lowercased, kept only if StripFlagChar accepts
                // and strips its flag character, cut at '=' to "standalone", and so selects
                // in-process mode; arguments without a flag character are dropped.
                bool debugWindow = mainArgs.Select(arg => arg.ToLowerInvariant())
                                           .Select(arg =>
                                           {
                                               if (!QRSMain.Arguments.StripFlagChar(ref arg))
                                                   return null;

                                               return arg;
                                           })
                                           .Where(arg => arg != null)
                                           .Select(arg => arg.Split('=').First())
                                           .Any(arg => arg == "standalone" ||
                                                       arg == "bootstrap");

                // Created before either branch, so RunCore and StopCore find it set; until then
                // both do nothing because of the null-conditional calls.
                _qrsMain = _mainFactory.CreateMain();

                if (debugWindow)
                {
                    RunCore(mainArgs);
                }
                else
                {
                    ServiceBase.Run(new QRSService(mainArgs));
                }
            }
            catch (Exception ex)
            {
                _log.Error("Fatal exception", ex);
            }
            finally
            {
                // Reached on every path out of the try, including after a logged fatal exception,
                // and always ends the process with exit code 0.
                Environment.Exit(0);
            }
        }

        public void RunCore(string[] args)
        {
            // QRSMain reports its own exit code through this callback, which terminates the
            // process with that code.
            _qrsMain?.Run(args, exitCode => Environment.Exit(exitCode));
        }

        public void StopCore(string reason)
        {
            _qrsMain?.Stop(reason);
        }

        private void AppDomainUnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            string message = "Unhandled exception: " + e.ExceptionObject;
            try
            {
                _log.Error(message);
            }
            finally
            {
                // In the finally block so that termination via FailFast still happens even if
                // writing the log entry throws.
                if (e.IsTerminating)
                    Environment.FailFast(message);
            }
        }
    }

    public interface IQRSRunner
    {
        void Run(string[] mainArgs);

        void RunCore(string[] args);

        void StopCore(string reason);
    }

    public interface IQRSMainFactory
    {
        IQRSMain CreateMain();
    }
}
