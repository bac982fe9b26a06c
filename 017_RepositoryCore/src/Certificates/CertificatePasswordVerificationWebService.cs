/*
 * Runs a small HTTP server on localhost where a user types a password to unlock a certificate
 * package passed in through BeginEvaluateCertificatePackageData, installs the unlocked package and
 * answers with a localized HTML page. Start sets _running, then launches a thread that polls every
 * 500 ms until the certificates are reported as installed or the service stops. It then brings up
 * the listener. When the polling ends, CertificatesInstalled is raised if the install was
 * detected, and Stop tears the listener down five seconds later on its own thread. _lock guards
 * _certPackageData between BeginEvaluateCertificatePackageData and request handling.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Threading;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.Common.Security.EventArguments;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Security.Certificates;
using Garvovex.Sense.Common.Localization;
using System.Globalization;
using System.Linq.Expressions;
using Repository.Domain.Model;
using Repository.Domain.Util;
using Repository.Core.Properties;
using Repository.Localization;

namespace Repository.Core.Certificates
{
    public class CertificatePasswordVerificationWebService : ICertificatePasswordVerificationWebService
    {
        private readonly ICertSetup _certSetup;
        private readonly IWorkScope _workScope;
        private readonly IHttpConnectionHandlerFactory _httpConnectionHandlerFactory;
        private readonly IQSLog _log;
        private readonly IQSLogManager _logManager;
        private readonly ILogMaster _logMaster;
        private readonly ISystemInformation _systemInformation;
        private readonly INodeConfig _nodeConfig;


        /// <summary>
        /// Polling thread created by Start. It is a foreground thread by default, so it keeps the
        /// process alive until its loop ends.
        /// </summary>
        private Thread _checkCertStatusThread;
        /// <summary>
        /// Latest package handed in while running. While it is null, every request gets the
        /// "service is locked" info page.
        /// </summary>
        private CertificatePackageData _certPackageData;
        private IHttpConnectionHandler _connectionHandler;
        /// <summary>
        /// Used both for the listener prefix and for the form action URL in the register page, so
        /// the form posts back to this same listener.
        /// </summary>
        private int _port;
        /// <summary>
        /// Set by Start and cleared only by the delayed thread in Stop. It ends the polling loop
        /// and makes BeginEvaluateCertificatePackageData drop new packages.
        /// </summary>
        private bool _running;

        private readonly object _lock = new object();
        /// <summary>
        /// Form field name that HandleRequest searches for in the request body. It is also passed
        /// as the last template argument of the register page, so the page and the parser agree on
        /// it.
        /// </summary>
        private const string PWD_FORM_NAME = "__pwd";
        private const int DEFAULT_LISTENER_PORT = 4570;
        private const int THREADING_FACTOR_PER_CORE = 1;

        public event EventHandler<CertificateInstalledEventArgs> CertificatesInstalled;

        public CertificatePasswordVerificationWebService(ICertSetup certSetup,
            IWorkScope workScope,
            IHttpConnectionHandlerFactory httpConnectionHandlerFactory,
            IQSLogManager logManager,
            ILogMaster logMaster,
            ISystemInformation systemInformation,
            INodeConfig nodeConfig)
        {
            _certSetup = certSetup;
            _workScope = workScope;
            _httpConnectionHandlerFactory = httpConnectionHandlerFactory;
            _log = logManager.GetLogger(Facility.Service, GetType());
            _logManager = logManager;
            _logMaster = logMaster;
            _systemInformation = systemInformation;
            _nodeConfig = nodeConfig;
        }

        public void Start()
        {
            Start(DEFAULT_LISTENER_PORT);
        }

        public void Start(int listenerPort)
        {
            _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Info, UseCase.StartTask, 0,
                "Success", string.Format(CultureInfo.InvariantCulture, "Starting certificate web server on port {0}...", listenerPort), null);
            _port = listenerPort;
            // Must be true before the polling thread starts, because the do-while loop exits after
            // its first check when _running is false.
            _running = true;
            StartCheckCertStatusThread();
            StartWebServer();
        }

        public void Stop()
        {
            try
            {
                _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Info, UseCase.StopTask,
                    0,
                    "Success", $"Stopping certificate web server...", null);
                // Stop returns at once. The listener keeps serving requests for five more seconds
                // before the separate thread clears _running and disposes it.
                new Thread(() =>
                {
                    Thread.Sleep(5000);
                    _running = false;
                    if (_connectionHandler != null)
                    {
                        _connectionHandler.Stop();
                        // Clears the route table before disposal and nulls the field, so a
                        // repeated delayed Stop skips this block.
                        _connectionHandler.RequestHandlers.Clear();
                        _connectionHandler.Dispose();
                        _connectionHandler = null;
                    }
                }).Start();
            }
            catch
            {
                // Only failures in the logging call or in creating the thread reach this handler.
                // Exceptions inside the delayed thread are not caught here.
                _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Error, UseCase.StopTask,
                    -1,
                    "Failure", $"Failed to stop certificate password verification service, reason unknown (internal error)", null);
                _log.Warn("Unable to stop certificate password verification webservice.");
            }
        }

        public void BeginEvaluateCertificatePackageData(CertificatePackageData certPackageData)
        {
            lock (_lock)
            {
                // A package that arrives after the delayed Stop has cleared _running is logged and
                // discarded. A later call while running replaces any earlier package.
                if (!_running)
                {
                    _log.Warn("Received certificate package when password verification service wasn't running");
                    return;
                }
                _certPackageData = certPackageData;
            }
        }

        private void StartWebServer()
        {
            _connectionHandler = _httpConnectionHandlerFactory.Create(
                "Garvovex Sense Certificate Password Validation Server",
                "CertValidation",
                "http://localhost:" + _port.AsInvariant() + "/",
                new Dictionary<string, IRequestHandler>
                {
                    {"/certificateSetup", new RequestHandler(HandleRequest)}
                }, 1);           

            _log.Info("Starting certificate password verification webservice...");

            _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Info, UseCase.StartTask, 0,
                   "Success",
                   $"Bringing up certificate password validation server...", null);

            _connectionHandler.Start();

            _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Info, UseCase.StartTask, 0,
                   "Success",
                   $"Certificate web server successfully started", null);
        }

        private void HandleRequest(IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse,
            IHttpRecording httpRecording)
        {
           
            var pwd = string.Empty;
            // Reads the whole form body as one string. The password is pulled out of it later, and
            // only while a package is present.
            var input = new StreamReader(httpRequest.InputStream).ReadToEnd();

            // The culture is taken from the request, so all texts on the returned page follow it.
            var cultureInfo = LocalizationHelper.GetCultureInfo(httpRequest);

            CertPackage certPackage = null;
            // The ISecuritySetup used for wrapping and installing is only available inside this
            // work-scope callback, so the whole request is handled in it.
            _workScope.Work<ISecuritySetup>(securitySetup =>
            {
                lock (_lock)
                {
                    if (_certPackageData != null)
                    {
                        // Finds the first occurrence of "__pwd=" and takes text up to the next '&'
                        // or the end of the body. For example, "__pwd=abc%21&x=1" gives i=0, j=12
                        // and a substring of length 12-0-6=6, "abc%21", which UrlDecode turns into
                        // "abc!". Trim then removes surrounding whitespace.
                        var i = input.IndexOf(PWD_FORM_NAME + "=", StringComparison.Ordinal);
                        if (i != -1)
                        {
                            var j = input.IndexOf("&", i, StringComparison.Ordinal);
                            var l = j != -1 ? j : input.Length;
                            pwd = System.Net.WebUtility.UrlDecode(
                                input.Substring(i + (PWD_FORM_NAME + "=").Length, l - i - (PWD_FORM_NAME + "=").Length))
                                    .Trim();
                        }
                        // The stored data is converted and wrapped afresh on every request, under
                        // the lock, so a package replaced meanwhile is not mixed with the old one.
                        certPackage = securitySetup.WrapCertData(CertificatePackageDataHelper.Convert(_certPackageData));
                    }
                }

                string errorMessage = null;
                // UnlockPackage runs outside the lock and is skipped when there is no package or
                // the password is empty, both of which yield false.
                var unlockedPackage = certPackage != null && !string.IsNullOrEmpty(pwd) && certPackage.UnlockPackage(pwd);
                try
                {
                    if (unlockedPackage)
                    {
                        securitySetup.InstallCertPackage(certPackage);
                        // Runs only after a successful install. Any exception from either call is
                        // handled below.
                        _systemInformation.ResetLocalHostname();
                    }
                }
                catch (Exception ex)
                {
                    // Turns an install failure into a failed unlock, so the register page is shown
                    // with the install-failed message instead of the success page.
                    unlockedPackage = false;
                    _log.Error("An error occured when installing certificate package. " + ex?.ToString());
                    errorMessage = LocalizedResource.GetText(cultureInfo, () => QRS.repository_certificates_register_failed);
                    _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Error,
                         UseCase.INSTALL, ex.HResult,
                       ex.Message, "Error occurred while installing certificate; see ResultText for further details", null);
                }
                
                // The page is chosen from the unlock result, whether a package existed, the error
                // text and the submitted password; see GetHtmlPageResponse.
                var htmlPageResponse = GetHtmlPageResponse(cultureInfo, unlockedPackage, certPackage, errorMessage, pwd);          
                httpResponse.Headers["Content-Type"] = "text/html";
                HttpConnectionHandler.WriteResponse(httpRequest, httpResponse, httpRecording, htmlPageResponse);
            });
        }

        private void StartCheckCertStatusThread()
        {
            _checkCertStatusThread = new Thread(CheckCertStatusThread);
            _checkCertStatusThread.Start();
        }

        private void CheckCertStatusThread()
        {
            try
            {
                bool correctlyInstalled;
                do
                {
                    Thread.Sleep(500);
                    // Polls every 500 ms. The loop ends as soon as the certificates report as
                    // correctly installed or _running turns false.
                    correctlyInstalled = _certSetup.AreCertsCorrectlyInstalled(false);
                } while (_running && !correctlyInstalled);

                // The event is raised only when installation was detected, not when the loop ended
                // because the service stopped.
                if (correctlyInstalled)
                {
                    OnCertificatesInstalled();
                }
            }
            finally
            {
                // Runs even if the polling throws, so the listener is always scheduled for
                // teardown once this thread ends.
                Stop();
            }
        }

        private void OnCertificatesInstalled()
        {
            CertificatesInstalled?.Invoke(this, new CertificateInstalledEventArgs());
        }

        /// <summary>
        /// Success gives the unlocked info page, no package gives the locked info page naming this
        /// machine, and anything else gives the password form again.
        /// </summary>
        private string GetHtmlPageResponse(CultureInfo cultureInfo, bool successfulUnlock, CertPackage certPackage,
            string errorMessage, string pwd)
        {
            string response;
            if (successfulUnlock)
            {
                response = GetInfoPage(cultureInfo, LocalizedResource.GetText(cultureInfo, () => QRS.repository_certificates_service_unlocked));
            }
            else if (certPackage == null)
            {
                response = GetInfoPage(cultureInfo, LocalizedResource.GetText(cultureInfo, () => QRS.repository_certificates_service_is_locked, Environment.MachineName));
            }
            else
            {
                response = GetRegisterPage(cultureInfo, pwd, errorMessage);
            }
            return response;
        }

        private string GetInfoPage(CultureInfo cultureInfo, string message)
        {
            // Templates use [n] as placeholders. Literal braces are doubled first so they survive
            // string.Format. For example, "p{x}[2]" becomes "p{{x}}{2}", which formats to "p{x}"
            // followed by the message.
            return string.Format(CultureInfo.InvariantCulture, Resources.InfoPageTemplate.Replace("{", "{{")
                .Replace("}", "}}").Replace("[", "{").Replace("]", "}"),
                LocalizedResource.GetText(cultureInfo, () => QRS.repository_certificates_page_title),
                LocalizedResource.GetText(cultureInfo, () => QRS.repository_certificates_info_header),
                message,
                _nodeConfig.AppConfig.HelpUrlBase,
                LocalizedResource.GetText(cultureInfo, () => QRS.repository_certificates_help));
        }

        private string GetRegisterPage(CultureInfo cultureInfo, string pwd, string errorMessage)
        {
            // No message appears on a first visit with an empty password. A non-empty password
            // with no install error means UnlockPackage failed, so the incorrect-password text is
            // shown.
            if (string.IsNullOrEmpty(errorMessage))
            {
                errorMessage = string.IsNullOrEmpty(pwd)
                    ? String.Empty
                    : LocalizedResource.GetText(cultureInfo, () => QRS.repository_certificates_incorrect_password);
            }
            // Fills ten placeholders [0] to [9]. [3] is the form's action URL on this listener's
            // port, and [9] is the password field name.
            return string.Format(CultureInfo.InvariantCulture, Resources.RegisterPageTemplate.Replace("{", "{{")
                .Replace("}", "}}").Replace("[", "{").Replace("]", "}"),
                LocalizedResource.GetText(cultureInfo, () => QRS.repository_certificates_register_page_title),
                LocalizedResource.GetText(cultureInfo, () => QRS.repository_certificates_register_header),
                LocalizedResource.GetText(cultureInfo, () => QRS.repository_certificates_register_message),
                "http://localhost:" + _port.AsInvariant() + "/certificateSetup",
                LocalizedResource.GetText(cultureInfo, () => QRS.repository_certificates_password),
                LocalizedResource.GetText(cultureInfo, () => QRS.repository_certificates_submit),
                errorMessage,
                _nodeConfig.AppConfig.HelpUrlBase,
                LocalizedResource.GetText(cultureInfo, () => QRS.repository_certificates_help),
                PWD_FORM_NAME);
        }
    }
}
