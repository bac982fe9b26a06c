/*
 * Parses incoming text into JSON-RPC 2.0 requests and builds outgoing JSON-RPC 2.0 result, error
 * and notification text through the shared JSON serializer. Results and notifications wrap their
 * payload with a resource name and an isList flag. When the payload is a collection, the name is
 * looked up for its element type. Collections are written with a condensed contract resolver
 * unless full is set, and anything else uses the full resolver built for the payload type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Serialization;
using Repository.Domain;

namespace Repository.Core.WebSocketJsonRpc2
{
    public class JsonRpc2Converter : IJsonRpc2Converter
    {
        private readonly ITypeResolver _typeResolver;

        /// <summary>
        /// Written as the "jsonrpc" member of every response and notification built here.
        /// </summary>
        private const string JSON_RPC_2_VERSION = "2.0";

        public JsonRpc2Converter(ITypeResolver typeResolver)
        {
            _typeResolver = typeResolver;
        }

        public JsonRpc2Request CreateRequestFrom(string message)
        {
            return ContentTypeSerializers.JSON.Deserialize<JsonRpc2Request>(message);
        }

        public T GenericParse<T>(string message)
        {
            return ContentTypeSerializers.JSON.Deserialize<T>(message);
        }

        /// <summary>
        /// The request is optional; when it is null, for example because the message could not be
        /// parsed, the error's id is written as null.
        /// </summary>
        public string CreateErrorResponseFrom(long code, string message, JsonRpc2Request request = null)
        {
            return SerializeErrorResponse(CreateJsonErrorResponse(code, message, request));
        }

        private string SerializeErrorResponse(JsonRpc2ErrorResponse errorResponse)
        {
            return ContentTypeSerializers.JSON.Serialize(errorResponse);
        }

        private JsonRpc2ErrorResponse CreateJsonErrorResponse(long code, string message, JsonRpc2Request jsonRpc2Request)
        {
            var errorItem = new JsonRpcErrorItem{Code = code, ErrorMessage = message};
            var errorResponse = new JsonRpc2ErrorResponse
            {
                JsonRpcVersion = JSON_RPC_2_VERSION,
                ErrorItem = errorItem,
                ResponseId = jsonRpc2Request?.RequestId
            };
            return errorResponse;
        }

        /// <summary>
        /// The id is copied from the request, or is null without one. For a List&lt;Order&gt;
        /// payload, isList is true and the type name is looked up for Order; unless full is set,
        /// the condensed resolver is used. A single Order goes through the full resolver whatever
        /// full says.
        /// </summary>
        public string CreateResponseFrom<T>(T source, JsonRpc2Request request = null, ICallContext callContext = null, bool full = false)
        {
            var isList = IsList(typeof(T));
            var jsonRpcResponse = new JsonRpc2ResultResponse<T>
            {
                JsonRpcVersion = JSON_RPC_2_VERSION,
                Result = new JsonRpc2Result<T>
                {
                    TypeName = ModelRegistry.LookupResourceName(GetActualType<T>(isList), false, true),
                    IsList = isList,
                    Value = source
                },
                ResponseId = request?.RequestId
            };
            var serializer = ContentTypeSerializers.JSON;
            var contractResolver = isList && !full
                ? new Garvovex.Sense.Common.Serialization.ContractResolver.CondensedContractResolver(_typeResolver)
                : (Newtonsoft.Json.Serialization.IContractResolver)new ContractResolvers.RepositoryJsonRpc2FullContractResolver(_typeResolver, GetActualType<T>(isList), false);
            
            // For a service-account caller, the IncludeMasked serialization context is set on the
            // payload before it is serialized.
            if (callContext.IsServiceAccount())
            {
                source.SetSerializationContext(SerializationContextFlags.IncludeMasked);
            }
            return serializer.Serialize(jsonRpcResponse, typeof(JsonRpc2ResultResponse<T>), contractResolver);
        }

        /// <summary>
        /// Builds a notification with no id whose params hold exactly one result wrapping the whole
        /// payload; the method name is whatever the caller passes.
        /// </summary>
        public string CreateEntityNotificationFrom<T>(T source, string method, bool full = false)
        {
            var isList = IsList(typeof(T));
            var result = new List<JsonRpc2Result<T>>();
            result.Add(new JsonRpc2Result<T>{
                    TypeName = ModelRegistry.LookupResourceName(GetActualType<T>(isList), false, true),
                    IsList = isList,
                    Value = source
                });

            var jsonRpcNotification = new JsonRpc2EntityNotification<T>
            {
                JsonRpcVersion = JSON_RPC_2_VERSION,
                Method = method,
                Params = result.ToArray(),
            };
            var serializer = ContentTypeSerializers.JSON;
            var contractResolver = isList && !full
                ? new Garvovex.Sense.Common.Serialization.ContractResolver.CondensedContractResolver(_typeResolver)
                : (Newtonsoft.Json.Serialization.IContractResolver)new ContractResolvers.RepositoryJsonRpc2FullContractResolver(_typeResolver, GetActualType<T>(isList), true);

            return serializer.Serialize(jsonRpcNotification, typeof(JsonRpc2ResultResponse<T>), contractResolver);
        }

        /// <summary>
        /// For a collection, the element type is the first generic argument, so List&lt;Order&gt;
        /// gives Order. A collection that is not generic, such as an Order[] array, throws
        /// InvalidOperationException.
        /// </summary>
        private Type GetActualType<T>(bool isList)
        {
            if (isList)
            {
                if (!typeof(T).IsGenericType)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "{0} is not a generically typed list", typeof(T).Name));
                }
                return typeof(T).GetGenericArguments()[0];
            }
            return typeof(T);
        }

        /// <summary>
        /// String is excluded because it implements IEnumerable but is written as a single value.
        /// </summary>
        private bool IsList(Type type)
        {
            return typeof (string) != type && typeof (System.Collections.IEnumerable).IsAssignableFrom(type);
        }
    }
}
