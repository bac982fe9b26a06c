/*
 * Engine connection that adds app-level operations to IRpcConnection and is disposable. Every
 * operation is asynchronous, and four of the six report success through a bool result.
 */
using Newtonsoft.Json;
using Garvovex.Sense.JsonRpc;
using Autofac;
using Repository.Core.Security.UserManagement;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Repository.Core.Engine
{
    public interface IEngineSDK : IRpcConnection, IDisposable
    {
        Task<bool> DeleteAppAsync(string appId);
        /// <summary>
        /// This method and ReplaceAppFromPathAsync, the two that read from a source path, return a
        /// plain Task with no success flag.
        /// </summary>
        Task ImportAppExAsync(string appId, string srcPath, IEnumerable<string> ids, bool excludeConnections);
        Task<bool> CopyAppAsync(string targetAppId, string srcAppId, IEnumerable<string> ids);
        Task<bool> ReplaceAppFromIDAsync(string targetAppId, string srcAppId, IEnumerable<string> ids);
        Task ReplaceAppFromPathAsync(string targetAppId, string srcPath, IEnumerable<string> ids, bool noData);
        Task<bool> ExportAppAsync(string targetPath, string srcAppId, IEnumerable<string> ids, bool noData = false);
    }
}
