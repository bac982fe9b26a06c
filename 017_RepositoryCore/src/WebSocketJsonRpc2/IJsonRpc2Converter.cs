/*
 * Declares conversions between JSON-RPC 2.0 message strings and typed requests, responses, errors
 * and entity notifications.
 */
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.WebSocketJsonRpc2
{
	public interface IJsonRpc2Converter
	{
		JsonRpc2Request CreateRequestFrom(string message);
		/// <summary>
		/// The request parameter is optional, so an error response can be built without a request.
		/// </summary>
		string CreateErrorResponseFrom(long code, string message, JsonRpc2Request request = null);

		string CreateResponseFrom<T>(T source, JsonRpc2Request request = null, ICallContext callContext = null,
			bool full = false);

		string CreateEntityNotificationFrom<T>(T source, string method, bool full = false);
		T GenericParse<T>(string message);
	}
}
