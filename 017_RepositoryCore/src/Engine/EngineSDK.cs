/*
 * Wraps engine RPC calls for deleting, importing, copying, replacing and exporting apps, each sent
 * as one Request over the inherited RpcConnection. Calls with a bool result pass
 * DeserializeSuccess, so the answer is read from the response's "qSuccess" field. ImportAppEx and
 * ReplaceAppFromPath return a plain Task and read no result.
 */
using Garvovex.Sense.JsonRpc;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Repository.Core.Engine
{
	internal class EngineSDK : RpcConnection, IEngineSDK
	{
		public EngineSDK(ILocation location, ISession session)
			: base(location, session)
		{
		}

		/// <summary>
		/// Used by DeleteApp, CopyApp, ReplaceAppFromID and ExportApp to turn the response into
		/// their boolean outcome.
		/// </summary>
		private bool DeserializeSuccess(Response response)
		{
			return Deserialize<bool>(response, "qSuccess");
		}

		private T Deserialize<T>(Response response)
		{
			return Deserialize<T>(response, "qReturn");
		}

		public Task<bool> DeleteAppAsync(string appId)
		{
			return SendAsync<bool>(new Request(-1, "DeleteApp", null, new object[1] { appId }), DeserializeSuccess);
		}

    public Task ImportAppExAsync(string appId, string srcPath, IEnumerable<string> ids, bool excludeConnections) {
      // The object array is positional, so its order must match the engine method's parameter
      // order; the same holds for every request here.
      return SendAsync(new Request(-1, "ImportAppEx", null, new object[4] {
        appId,
        srcPath,
        ids,
        excludeConnections
      }));
    }

    public Task<bool> CopyAppAsync(string targetAppId, string srcAppId, IEnumerable<string> ids)
		{
			return SendAsync<bool>(new Request(-1, "CopyApp", null, new object[3]
			{
				targetAppId,
				srcAppId,
				ids
			}), DeserializeSuccess);
		}

		public Task<bool> ReplaceAppFromIDAsync(string targetAppId, string srcAppId, IEnumerable<string> ids) {
			return SendAsync<bool>(new Request(-1, "ReplaceAppFromID", null, new object[3] {
				targetAppId,
				srcAppId,
				ids
			}), DeserializeSuccess);
		}

    public Task ReplaceAppFromPathAsync(string targetAppId, string srcPath, IEnumerable<string> ids, bool noData) {
      return SendAsync(new Request(-1, "ReplaceAppFromPath", null, new object[4] {
        targetAppId,
        srcPath,
        ids,
        noData
      }));
    }

    /// <summary>
    /// Sends false for noData when callers omit the argument.
    /// </summary>
    public Task<bool> ExportAppAsync(string targetPath, string srcAppId, IEnumerable<string> ids, bool noData = false) {
      return SendAsync<bool>(new Request(-1, "ExportApp", null, new object[4] {
        targetPath,
        srcAppId,
        ids,
        noData
      }), DeserializeSuccess);
    }
	}
}
