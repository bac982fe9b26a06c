/*
 * Handles JSON-RPC 2.0 text messages from one repository WebSocket session and produces the
 * serialized response string for each. It dispatches by method name to operations on apps,
 * streams, change notifications and the user's create-app privilege. ActivateForSession must run
 * first: it supplies the session id, the notifier and the call context that every operation
 * depends on. Most operations run their work on a Task.Factory.StartNew task and relay its result
 * or exception into a TaskCompletionSource. ProcessMessageAsync turns JsonRpcInformationException
 * into a JSON-RPC error response and any other failure into a faulted task. Request parameters are
 * read through ParseParameters as a single name/value object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Tasks;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Resource;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.WebSocketServer.Exceptions;
using Repository.WebSocketServer.Interfaces;
using Repository.Core.Repository;
using Stream = Repository.Domain.Model.Stream;

namespace Repository.Core.WebSocketJsonRpc2
{
    /// <summary>
    /// Per-session handler. It is unusable until ActivateForSession is called; after that its
    /// session fields are read by every operation.
    /// </summary>
    public class JsonRpc2MessageHandler : IRepositoryWebSocketMessageHandler, IDisposable
    {
        private readonly IJsonRpc2Converter _jsonRpc2Converter;
        private readonly IUserContext _userContext;
        private readonly ISystemInformation _systemInformation;
        private readonly IAppRepository _appRepository;
        private readonly IAppResource _appResource;
        private readonly IStreamRepository _streamRepository;

        /// <summary>
        /// Remains Guid.Empty until ActivateForSession sets it. ProcessMessageAsync rejects
        /// messages while it is empty, and NotificationRegister passes it to every listener
        /// registration.
        /// </summary>
        public Guid SessionId { get; private set; }

        /// <summary>
        /// Null until ActivateForSession. Notification register and unregister go through it.
        /// </summary>
        private IRepositoryWebSocketSessionNotifier _repositoryWebSocketSessionNotifier;

        private readonly IQSLog _logger;

        /// <summary>
        /// Passed to every CreateResponseFrom call, so responses are serialized against the
        /// activated session's context.
        /// </summary>
        private ICallContext _callContext;

        /// <summary>
        /// Rejects any null dependency with ArgumentNullException. Only the logger is derived: it
        /// is taken from the log manager rather than the manager being stored.
        /// </summary>
        public JsonRpc2MessageHandler(IJsonRpc2Converter jsonRpc2Converter, IUserContext userContext, ISystemInformation systemInformation, IQSLogManager logManager, IAppRepository appRepository, IAppResource appResource, IStreamRepository streamRepository)
        {
            if (jsonRpc2Converter == null) throw new ArgumentNullException("jsonRpc2Converter");
            if (userContext == null) throw new ArgumentNullException("userContext");
            if (systemInformation == null) throw new ArgumentNullException("systemInformation");
            if (logManager == null) throw new ArgumentNullException("logManager");
            if (appRepository == null) throw new ArgumentNullException("appRepository");
            if (appResource == null) throw new ArgumentNullException("appResource");
            if (streamRepository == null) throw new ArgumentNullException("streamRepository");

            _jsonRpc2Converter = jsonRpc2Converter;
            _userContext = userContext;
            _systemInformation = systemInformation;
            // GetType() is the runtime type, so a subclass logs under its own type name.
            _logger = logManager.GetLogger(Garvovex.Sense.Logging.Facility.WebAppRepository, GetType());
            _appRepository = appRepository;
            _appResource = appResource;
            _streamRepository = streamRepository;
        }

        /// <summary>
        /// Performs no validation. ProcessMessageAsync checks only that the session id is non-empty
        /// and the notifier is non-null; a null callContext is not rejected here.
        /// </summary>
        public void ActivateForSession(Guid sessionId, IRepositoryWebSocketSessionNotifier repositoryWebSocketSessionNotifier, ICallContext callContext)
        {
            SessionId = sessionId;
            _repositoryWebSocketSessionNotifier = repositoryWebSocketSessionNotifier;
            _callContext = callContext;
        }

        /// <summary>
        /// Builds one task for the requested method, then relays it into tcs. Failures while
        /// choosing or starting the operation are handled by the catch blocks. Failures of the
        /// operation's own task are handled by the continuation in finally. Either way,
        /// JsonRpcInformationException becomes an error response string and anything else becomes a
        /// faulted task.
        /// </summary>
        public Task<string> ProcessMessageAsync(string messageToProcess)
        {
            Task<string> executeTask = null;
            var tcs = new TaskCompletionSource<string>();
            JsonRpc2Request jsonRpc2Request = null;
            // These checks sit outside the try, so a non-activated handler throws synchronously to
            // the caller instead of returning a faulted task.
            if (SessionId == Guid.Empty) throw new ArgumentException("Not allowed to process without valid SessionId");
            if (_repositoryWebSocketSessionNotifier == null) throw new ArgumentException("Must set _repositoryWebSocketSessionNotifier to process messages");
            try
            {
                // If the converter throws JsonSerializationException, jsonRpc2Request is still
                // null, so the -32700 error response is built without a request to echo.
                jsonRpc2Request = _jsonRpc2Converter.CreateRequestFrom(messageToProcess);
                // Lower-casing makes method matching case-insensitive: for example "App.GetAll"
                // and "app.getall" both reach GetAppListAsync.
                switch (jsonRpc2Request.Method.ToLowerInvariant())
                {
                    case "app.getall":
                        executeTask = GetAppListAsync(jsonRpc2Request);
                        break;
                    case "app.get":
                        executeTask = GetAppAsync(jsonRpc2Request);
                        break;
                    case "app.duplicate":
                        executeTask = DuplicateAppAsync(jsonRpc2Request);
                        break;
                    case "app.delete":
                        executeTask = DeleteAppAsync(jsonRpc2Request);
                        break;
                    case "stream.getallcondensed":
                        executeTask = GetStreamListAsync(jsonRpc2Request);
                        break;
                    case "stream.get":
                        executeTask = GetStreamAsync(jsonRpc2Request);
                        break;
                    // NotificationRegister and NotificationUnRegister parse their parameters
                    // synchronously and may throw JsonRpcInformationException here rather than
                    // return a task; the catch below converts that into an error response.
                    case "notification.register":
                        executeTask = NotificationRegister(jsonRpc2Request);
                        break;
                    case "notification.unregister":
                        executeTask = NotificationUnRegister(jsonRpc2Request);
                        break;
                    case "user.allowcreateapp":
                        executeTask = AllowCreateApp(jsonRpc2Request);
                        break;
                    default:
                        // An unknown method yields the JSON-RPC "Method not found" code as an
                        // already finished task, not an exception.
                        executeTask = TaskBuilder.FinishedTask(_jsonRpc2Converter.CreateErrorResponseFrom(-32601, "Method not found", jsonRpc2Request));
                        break;
                }
            }
            catch (JsonSerializationException e)
            {
                _logger.Warn("Exception encountered in ProcessMessageAsync", e);
                executeTask = TaskBuilder.FinishedTask(_jsonRpc2Converter.CreateErrorResponseFrom(-32700, "Parse error. Exception message: " + e.Message, jsonRpc2Request));
            }
            catch (JsonRpcInformationException e)
            {
                _logger.Warn("Exception encountered in ProcessMessageAsync", e);
                executeTask = TaskBuilder.FinishedTask(_jsonRpc2Converter.CreateErrorResponseFrom(e.ErrorCode, e.Message, jsonRpc2Request));
            }
            catch (Exception e)
            {
                _logger.Warn("Exception encountered in ProcessMessageAsync", e);
                tcs.TrySetException(new SessionCloseException("Unexpected exception when processing message", e));
            }
            finally
            {
                // Runs both after a successful dispatch and after the two error branches that
                // produced a finished error task. TrySet calls are used so that whichever outcome
                // arrives first wins and later ones are ignored.
                if (executeTask != null)
                {
                    executeTask.Then(response => tcs.TrySetResult(response))
                        .Catch<JsonRpcInformationException>(ex =>
                        {
                            _logger.Debug("Exception in ProcessMessageAsync", ex);
                            tcs.TrySetResult(_jsonRpc2Converter.CreateErrorResponseFrom(ex.ErrorCode, ex.Message, jsonRpc2Request));
                        })
                        .Catch<Exception>(ex =>
                        {
                            _logger.Warn("Exception encountered in ProcessMessageAsync", ex);
                            tcs.TrySetException(ex);
                        })
                        .FailOnFaulted();
                }
            }
            return tcs.Task;
        }

        /// <summary>
        /// Reads the "id" parameter and copies that app through the app resource. It answers with
        /// the new copy's ID rather than a boolean.
        /// </summary>
        private Task<string> DuplicateAppAsync(JsonRpc2Request jsonRpc2Request)
        {
            var tcs = new TaskCompletionSource<string>();
            Task.Factory.StartNew(() =>
            {
                var jsonRpc2Params = ParseParameters(jsonRpc2Request);
                // An absent or empty parameter object gives -32602.
                if (!jsonRpc2Params.Any())
                {
                    throw new JsonRpcInformationException("Invalid params", -32602);
                }
                var duplicatedAppGuid = Guid.Empty;
                foreach (var ipc in jsonRpc2Params)
                {
                    // Keys are compared case-insensitively; if several keys match, for example
                    // "id" and "ID", the last one enumerated decides the source id.
                    if (ipc.Key.ToLowerInvariant() == "id")
                    {
                        // A malformed id throws FormatException, which nothing here maps, so it
                        // reaches ProcessMessageAsync as a plain fault.
                        duplicatedAppGuid = Guid.Parse(ipc.Value.ToString());
                    }
                    else
                    {
                        _logger.Debug(string.Format(CultureInfo.InvariantCulture,"Unknown parameter {0} detected in DuplicateAppAsync. It will be disregarded", ipc.Key.ToLowerInvariant()));
                    }
                }

                try
                {
                    // The variable is reused: before this call it holds the source app id,
                    // afterwards the id of the created copy.
                    duplicatedAppGuid = _appResource.MakeCopy(duplicatedAppGuid, null, false).ID;
                }
                catch (Exception e)
                {
                    _logger.Warn("Unexpected error in ExecuteDuplicate", e);
                    // Any failure of the copy, whatever its type, is logged and reported as -32003
                    // "Duplication failed", hiding the original exception from the client.
                    throw new JsonRpcInformationException("Duplication failed", -32003);
                }
                return _jsonRpc2Converter.CreateResponseFrom(duplicatedAppGuid, jsonRpc2Request, _callContext);
            })
            .Then(response => tcs.TrySetResult(response))
            .Catch<Exception>(ex =>
            {
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Deletes the app named by each case-insensitive "id" key and answers with a boolean. A
        /// failed delete is swallowed and reported as false rather than as an error.
        /// </summary>
        private Task<string> DeleteAppAsync(JsonRpc2Request jsonRpc2Request)
        {
            var tcs = new TaskCompletionSource<string>();
            Task.Factory.StartNew(() =>
                {
                    var jsonRpc2Params = ParseParameters(jsonRpc2Request);
                    if (!jsonRpc2Params.Any())
                    {
                        throw new JsonRpcInformationException("Invalid params. Trying to invoke DeleteAppAsync with zero arguments", -32602);
                    }
                    var success = false;
                    // success reflects only the last matching key processed. With no "id" key at
                    // all, nothing is deleted and the reply is false.
                    foreach (var ipc in jsonRpc2Params)
                    {
                        if (string.Equals(ipc.Key.ToLowerInvariant(), "id"))
                        {
                            // A malformed Guid throws outside the inner try, so it faults the task
                            // instead of producing false.
                            var appId = Guid.Parse(ipc.Value.ToString());
                            try
                            {
                                _appResource.Delete(appId);
                                success = true;
                            }
                            catch (Exception)
                            {
                                success = false;
                            }
                        }
                    }
                    return _jsonRpc2Converter.CreateResponseFrom(success, jsonRpc2Request, _callContext);
                })
                .Then(response => tcs.TrySetResult(response))
                .Catch<Exception>(ex =>
                {
                    tcs.TrySetException(ex);
                });
            return tcs.Task;
        }

        /// <summary>
        /// Takes no parameters and returns the app list from HubAppList. The extra true argument to
        /// CreateResponseFrom is used only here.
        /// </summary>
        private Task<string> GetAppListAsync(JsonRpc2Request jsonRpc2Request)
        {
            var tcs = new TaskCompletionSource<string>();
            Task.Factory.StartNew(() =>
            {
                var apps = _appResource.HubAppList(null, null, false);
                return _jsonRpc2Converter.CreateResponseFrom(apps, jsonRpc2Request, _callContext, true);
            })
            .Then(response => tcs.TrySetResult(response))
            .Catch<Exception>(ex =>
            {
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Requires an "id" parameter and optionally takes "appendPrivileges", then returns the app
        /// from HubInfo. Known failures are translated into JSON-RPC error codes by the Catch chain
        /// below.
        /// </summary>
        private Task<string> GetAppAsync(JsonRpc2Request jsonRpc2Request)
        {
            var tcs = new TaskCompletionSource<string>();
            Task.Factory.StartNew(() =>
            {
                var jsonRpc2Params = ParseParameters(jsonRpc2Request);
                if (!jsonRpc2Params.Any())
                {
                    throw new JsonRpcInformationException("Invalid params", -32602);
                }
                var appid = Guid.Empty;
                var appendPrivileges = false;
                foreach (var ipc in jsonRpc2Params)
                {
                    switch (ipc.Key.ToLowerInvariant())
                    {
                        case "id":
                        {
                            appid = Guid.Parse(ipc.Value.ToString());
                            break;
                        }
                        case "appendprivileges":
                        {
                            // The cast succeeds only if the parsed value is a boxed bool.
                            // Otherwise InvalidCastException falls through to the catch-all and
                            // faults the task.
                            appendPrivileges = (bool)ipc.Value;
                            break;
                        }
                        default:
                        {
                            _logger.Debug(string.Format(CultureInfo.InvariantCulture,"Unknown parameter {0} detected in GetAppAsync. It will be disregarded", ipc.Key.ToLowerInvariant()));
                            break;
                        }
                    }
                }
                // Guards the case where parameters were given but none was "id"; an explicit
                // all-zero Guid is rejected the same way.
                if (appid == Guid.Empty)
                {
                    throw new JsonRpcInformationException("Missing mandatory app id parameter", -32602);
                }
                var app = _appResource.HubInfo(appid, appendPrivileges);
                return _jsonRpc2Converter.CreateResponseFrom(app, jsonRpc2Request, _callContext);
            })
            .Then(response => tcs.TrySetResult(response))
            .Catch<FormatException>(ex =>
            {
                tcs.TrySetException(new JsonRpcInformationException("Invalid params", -32602));
            })
            .Catch<EntityNotFoundException>(ex =>
            {
                tcs.TrySetException(new JsonRpcInformationException("App not found", -32001));
            })
            .Catch<SecurityException>(ex =>
            {
                tcs.TrySetException(new JsonRpcInformationException("Access to app denied", -32002));
            })
            .Catch<Exception>(ex =>
            {
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Returns every stream from the stream repository and ignores any parameters.
        /// </summary>
        private Task<string> GetStreamListAsync(JsonRpc2Request jsonRpc2Request)
        {
            var tcs = new TaskCompletionSource<string>();
            Task.Factory.StartNew(() =>
            {
                var streams = _streamRepository.GetAll();
                return _jsonRpc2Converter.CreateResponseFrom(streams, jsonRpc2Request, _callContext);
            })
            .Then(response => tcs.TrySetResult(response))
            .Catch<Exception>(ex =>
            {
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Mirrors GetAppAsync for a single stream: it requires "id", ignores and logs other keys,
        /// and uses the same error-code mapping.
        /// </summary>
        private Task<string> GetStreamAsync(JsonRpc2Request jsonRpc2Request)
        {
            var tcs = new TaskCompletionSource<string>();
            Task.Factory.StartNew(() =>
            {
                var jsonRpc2Params = ParseParameters(jsonRpc2Request);
                if (!jsonRpc2Params.Any())
                {
                    throw new JsonRpcInformationException("Invalid params", -32602);
                }
                var streamid = Guid.Empty;
                foreach (var ipc in jsonRpc2Params)
                {
                    if (ipc.Key.ToLowerInvariant() == "id")
                    {
                        streamid = Guid.Parse(ipc.Value.ToString());
                    }
                    else
                    {
                        _logger.Debug(string.Format(CultureInfo.InvariantCulture,"Unknown parameter {0} detected in GetStreamAsync. It will be disregarded", ipc.Key.ToLowerInvariant()));
                    }
                }
                // Reached when parameters exist but none is "id", for example {"name":"x"}.
                if (streamid == Guid.Empty)
                {
                    throw new JsonRpcInformationException("Missing mandatory stream id parameter", -32602);
                }
                var stream = _streamRepository.Get(streamid);
                return _jsonRpc2Converter.CreateResponseFrom(stream, jsonRpc2Request, _callContext);
            })
            .Then(response => tcs.TrySetResult(response))
            .Catch<FormatException>(ex =>
            {
                tcs.TrySetException(new JsonRpcInformationException("Invalid params", -32602));
            })
            .Catch<EntityNotFoundException>(ex =>
            {
                tcs.TrySetException(new JsonRpcInformationException("Stream not found", -32001));
            })
            .Catch<SecurityException>(ex =>
            {
                tcs.TrySetException(new JsonRpcInformationException("Access to stream denied", -32002));
            })
            .Catch<Exception>(ex =>
            {
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Check if allowed to create app
        /// </summary>
        private Task<string> AllowCreateApp(JsonRpc2Request jsonRpc2Request)
        {
            var tcs = new TaskCompletionSource<string>();
            Task.Factory.StartNew(() =>
            {
                // A new, empty App is the candidate passed to the privilege preview.
                var appInfo = new App();
                // Requires both conditions. First, either the rule context is CentralNode or the
                // local node's purpose is not Production. Second, PreviewCreatePrivilege must
                // pass. For example, on a Production node outside the central context the result
                // is false, and PreviewCreatePrivilege is never called because && short-circuits.
                var hasPrivilege = (_userContext.Environment().GetRuleContext() == RuleContextEnum.CentralNode || _systemInformation.LocalNode.NodePurpose != NodePurposeEnum.Production) && _appRepository.PreviewCreatePrivilege(appInfo);
                return _jsonRpc2Converter.CreateResponseFrom(hasPrivilege, jsonRpc2Request, _callContext);
            })
            .Then(response => tcs.TrySetResult(response))
            .Catch<Exception>(ex =>
            {
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Runs entirely on the calling thread and returns an already finished task. Parameter
        /// errors are thrown synchronously as JsonRpcInformationException, which
        /// ProcessMessageAsync catches. It registers one listener per property and change type and
        /// replies with the handles that were created.
        /// </summary>
        private Task<string> NotificationRegister(JsonRpc2Request jsonRpc2Request)
        {
            Task<string> retval;
            string type = null;
            var id = Guid.Empty;
            var changeTypes = new List<ChangeType>();
            var properties = new List<string>();
            var filter = string.Empty;
            var conditionFilter = string.Empty;
            try
            {
                var ipcList = ParseParameters(jsonRpc2Request);
                foreach (var ipc in ipcList)
                {
                    switch (ipc.Key.ToLowerInvariant())
                    {
                        case "type":
                            type = ipc.Value.ToString();
                            if (string.IsNullOrEmpty(type))
                            {
                                throw new JsonRpcInformationException("Typename must be given as parameter to notification.register", -32602);
                            }
                            //Validate typename against the model classes, ignoring case
                            if (ModelRegistry.ModelClasses.FirstOrDefault(entity => entity.Name.Contains(type, StringComparison.OrdinalIgnoreCase)) == null)
                            {
                                throw new JsonRpcInformationException(type + " is not a valid type for notification.registration", -32602);
                            }
                            break;
                        case "id":
                            // An unparsable id throws FormatException, which the handler below
                            // turns into -32602. If "id" is omitted, Guid.Empty is passed on to
                            // RegisterListener.
                            id = Guid.Parse(ipc.Value.ToString());
                            break;
                        case "filter":
                            filter = ipc.Value.ToString();
                            break;
                        case "changetype":
                            changeTypes = _jsonRpc2Converter.GenericParse<List<ChangeType>>(ipc.Value.ToString());
                            break;
                        case "propertyname":
                            properties = _jsonRpc2Converter.GenericParse<List<string>>(ipc.Value.ToString());
                            break;
                        case "conditionfilter":
                            conditionFilter = ipc.Value.ToString();
                            break;
                        default:
                            _logger.Debug(string.Format(CultureInfo.InvariantCulture,"Unknown parameter {0} detected in NotificationRegister. It will be disregarded", ipc.Key.ToLowerInvariant()));
                            break;
                    }
                }
            }
            catch (FormatException ex)
            {
                _logger.Debug("FormatException encountered in NotificationRegister", ex);
                throw new JsonRpcInformationException("Invalid params", -32602);
            }
            catch (Exception ex)
            {
                _logger.Warn("Unexpected exception encountered in NotificationRegister", ex);
                throw new JsonRpcInformationException("Internal error", -32603);
            }

            //Use allchanges when every changetype or none is given
            if (changeTypes.Count == 3 || changeTypes.Count == 0)
            {
                changeTypes.Clear();
                changeTypes.Add(ChangeType.Undefined);
            }
            //Loop through listed properties and register subscription for each property and change. This to simulate an "any" filtering.
            if (properties.Count <= 0) properties.Add(string.Empty);

            var notificationListenerGuids = new List<Guid>();
            // Registrations are the cross product of properties and change types. For example, two
            // properties and two change types give four RegisterListener calls.
            foreach (var property in properties)
            {
                foreach (var changeType in changeTypes)
                {
                    var notificationListenerGuid = _repositoryWebSocketSessionNotifier.RegisterListener(type, id, SessionId, changeType, filter, property, conditionFilter);
                    // Guid.Empty signals that registration failed. The failure is only logged and
                    // that combination is left out of the reply, so the client can receive an
                    // empty list without any error code.
                    if (notificationListenerGuid == Guid.Empty)
                    {
                        var failMsg = string.Format(CultureInfo.InvariantCulture,"Failed to register for changenotifications for type {0}, id {1}, sessionid {2}, changetype {3}, filter {4}, property {5} with condition {6}",
                            type, id, SessionId.ToString(null, CultureInfo.InvariantCulture).ToHashedGuid(), changeType, filter, property, conditionFilter);
                        _logger.Warn(failMsg);
                    }
                    else
                    {
                        notificationListenerGuids.Add(notificationListenerGuid);
                    }
                }
            }

            retval = TaskBuilder.FinishedTask(_jsonRpc2Converter.CreateResponseFrom(notificationListenerGuids, jsonRpc2Request, _callContext));
            return retval;
        }

        /// <summary>
        /// Takes the value of the first parameter whatever its key, so {"handle":"&lt;guid&gt;"}
        /// and {"id":"&lt;guid&gt;"} both work. The reply is always true unless unregistering
        /// throws.
        /// </summary>
        private Task<string> NotificationUnRegister(JsonRpc2Request jsonRpc2Request)
        {

            Guid notificationHandle;
            try
            {
                var ipcList = ParseParameters(jsonRpc2Request);
                // With no parameters, First() throws InvalidOperationException, which the general
                // catch reports as -32603. A malformed Guid is reported as -32602.
                notificationHandle = Guid.Parse(ipcList.First().Value.ToString());
            }
            catch (FormatException e)
            {
                _logger.Debug("FormatException encountered in NotificationUnregister", e);
                throw new JsonRpcInformationException("Invalid params", -32602);
            }
            catch (Exception e)
            {
                _logger.Warn("Exception encountered in NotificationUnregister", e);
                throw new JsonRpcInformationException("Internal error", -32603);
            }
            var tcs = new TaskCompletionSource<string>();
            Task.Factory.StartNew(() =>
                {
                    // Runs on a background task after validation, so a failure here faults the
                    // returned task rather than producing an error response.
                    _repositoryWebSocketSessionNotifier.UnregisterListener(notificationHandle);
                    return _jsonRpc2Converter.CreateResponseFrom(true, jsonRpc2Request, _callContext);
                })
                .Then(response => tcs.TrySetResult(response))
                .Catch<Exception>(ex =>
                {
                    tcs.TrySetException(ex);
                });
            return tcs.Task;
        }

        /// <summary>
        /// Expects params as an array holding at most one object. The object's text is parsed again
        /// into a name/value dictionary whose keys keep their original case; callers lower-case
        /// them.
        /// </summary>
        private IEnumerable<KeyValuePair<string, object>> ParseParameters(JsonRpc2Request jsonRpc2Request)
        {
            // An empty params array yields an empty dictionary, which callers treat as "Invalid
            // params" or as "no options".
            if (jsonRpc2Request.Parameters.Length < 1)
                return new Dictionary<string, object>();
            // This is an ArgumentOutOfRangeException, not a JsonRpcInformationException, so it
            // reaches the client as a fault or as -32603 rather than as -32602.
            if (jsonRpc2Request.Parameters.Length > 1)
                throw new ArgumentOutOfRangeException("jsonRpc2Request", "JsonRequest may not contain multiple parameter-objects");

            return _jsonRpc2Converter.GenericParse<IDictionary<string, object>>(jsonRpc2Request.Parameters[0].ToString());
        }

        #region IDisposable Support
        /// <summary>
        /// Standard dispose pattern. Nothing is released and the session fields are left as they
        /// are; subclasses can override Dispose(bool).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
