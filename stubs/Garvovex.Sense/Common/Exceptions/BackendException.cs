// Stand-in for the maker's Garvovex.Sense.Common.Exceptions.BackendException: an error with an HTTP status, a
// localizable message and an optional data object. The REST engine answers it with that status and a JSON body
// (GetResponseBody); factories name the usual statuses.
using System;
using System.Collections;
using System.Globalization;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.Serialization;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Common.Serialization;
using Newtonsoft.Json;

namespace Garvovex.Sense.Common.Exceptions
{
    [Serializable]
    public class BackendException : Exception
    {
        protected readonly LocalizedResource _localizedResource;
        private readonly object _dataObject;
        private HttpStatusCode? _statusCode;

        public BackendException()
        {
        }

        public BackendException(string message)
            : this(new LocalizedResource(message))
        {
        }

        public BackendException(string message, Exception innerException)
            : this(new LocalizedResource(message), innerException)
        {
        }

        public BackendException(Expression<Func<string>> localizedMessage, object dataObject = null)
            : this(new LocalizedResource(localizedMessage), null, dataObject)
        {
        }

        public BackendException(LocalizedResource localizedMessage, object dataObject = null)
            : this(localizedMessage, null, dataObject)
        {
        }

        public BackendException(Expression<Func<string>> localizedMessage, Exception innerException, object dataObject = null)
            : this(new LocalizedResource(localizedMessage), innerException, dataObject)
        {
        }

        public BackendException(LocalizedResource localizedMessage, Exception innerException, object dataObject = null)
            : base(null, innerException)
        {
            _localizedResource = localizedMessage;
            _dataObject = dataObject;
        }

        protected BackendException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            var text = info.GetString("LocalizedMessage");
            _localizedResource = text == null ? null : new LocalizedResource(text);
            var status = info.GetInt32("StatusCode");
            _statusCode = status == 0 ? (HttpStatusCode?)null : (HttpStatusCode)status;
        }

        private BackendException(HttpStatusCode statusCode, LocalizedResource localizedMessage, Exception innerException, object dataObject)
            : this(localizedMessage, innerException, dataObject)
        {
            _statusCode = statusCode;
        }

        protected virtual HttpStatusCode DefaultStatusCode => HttpStatusCode.InternalServerError;

        /// <summary>The reply's status: the one set, else the exception type's default.</summary>
        public HttpStatusCode StatusCode
        {
            get => _statusCode ?? DefaultStatusCode;
            set => _statusCode = value;
        }

        public virtual object DataObject => _dataObject;

        public bool HasLocalizedResource => _localizedResource != null;

        public virtual bool IsLocalizable => _localizedResource == null || _localizedResource.IsLocalizable;

        public override string Message => GetLocalizedMessage(CultureInfo.InvariantCulture);

        public virtual string GetLocalizedMessage(CultureInfo cultureInfo)
        {
            return _localizedResource != null ? _localizedResource.GetText(cultureInfo) : string.Empty;
        }

        /// <summary>Lets a subclass put its own values into the request log of the reply.</summary>
        public virtual void SetLogValues(IHttpListenerResponseWrapper httpResponse)
        {
        }

        /// <summary>The JSON body of the error reply: the data object when there is one (a list only when it has items), else the message.</summary>
        public string GetResponseBody(CultureInfo cultureInfo)
        {
            var hasData = DataObject is IEnumerable items && !(DataObject is string) ? items.GetEnumerator().MoveNext() : DataObject != null;
            return hasData ? SerializeDataObject(cultureInfo) : JsonConvert.SerializeObject(GetLocalizedMessage(cultureInfo));
        }

        protected virtual string SerializeDataObject(CultureInfo cultureInfo, ISerializer serializer = null)
        {
            return Serialize(DataObject, serializer);
        }

        protected string Serialize(object value, ISerializer serializer = null)
        {
            return serializer != null ? serializer.Serialize(value) : JsonConvert.SerializeObject(value);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("LocalizedMessage", _localizedResource?.GetText(CultureInfo.InvariantCulture));
            info.AddValue("StatusCode", (int)StatusCode);
        }

        public static BackendException Status(HttpStatusCode statusCode, LocalizedResource localizedMessage = null, Exception innerException = null)
        {
            return new BackendException(statusCode, localizedMessage, innerException, null);
        }

        public static BackendException Status(HttpStatusCode statusCode, Expression<Func<string>> localizedMessage, Exception innerException = null)
        {
            return Status(statusCode, new LocalizedResource(localizedMessage), innerException);
        }

        public static BackendException BadRequest() => Status(HttpStatusCode.BadRequest);
        public static BackendException BadRequest(Expression<Func<string>> localizedMessage, Exception innerException = null) => Status(HttpStatusCode.BadRequest, localizedMessage, innerException);
        public static BackendException BadRequest(LocalizedResource localizedMessage, Exception innerException = null) => Status(HttpStatusCode.BadRequest, localizedMessage, innerException);

        public static BackendException NotFound() => Status(HttpStatusCode.NotFound);
        public static BackendException NotFound(Expression<Func<string>> localizedMessage, Exception innerException = null) => Status(HttpStatusCode.NotFound, localizedMessage, innerException);
        public static BackendException NotFound(LocalizedResource localizedMessage, Exception innerException = null) => Status(HttpStatusCode.NotFound, localizedMessage, innerException);

        public static BackendException Forbidden() => Status(HttpStatusCode.Forbidden);
        public static BackendException Forbidden(Expression<Func<string>> localizedMessage, Exception innerException = null) => Status(HttpStatusCode.Forbidden, localizedMessage, innerException);
        public static BackendException Forbidden(LocalizedResource localizedMessage, Exception innerException = null) => Status(HttpStatusCode.Forbidden, localizedMessage, innerException);

        public static BackendException Conflict() => Status(HttpStatusCode.Conflict);
        public static BackendException Conflict(Expression<Func<string>> localizedMessage, Exception innerException = null) => Status(HttpStatusCode.Conflict, localizedMessage, innerException);
        public static BackendException Conflict(LocalizedResource localizedMessage, Exception innerException = null) => Status(HttpStatusCode.Conflict, localizedMessage, innerException);

        public static BackendException InternalServerError() => Status(HttpStatusCode.InternalServerError);
        public static BackendException InternalServerError(Expression<Func<string>> localizedMessage, Exception innerException = null) => Status(HttpStatusCode.InternalServerError, localizedMessage, innerException);
        public static BackendException InternalServerError(LocalizedResource localizedMessage, Exception innerException = null) => Status(HttpStatusCode.InternalServerError, localizedMessage, innerException);
    }

    /// <summary>The caller may not do this (403).</summary>
    [Serializable]
    public class SecurityException : BackendException
    {
        public SecurityException(string message) : base(message) { }
        public SecurityException(string message, Exception innerException) : base(message, innerException) { }
        public SecurityException(Expression<Func<string>> localizedMessage, object dataObject = null) : base(localizedMessage, dataObject) { }
        public SecurityException(LocalizedResource localizedMessage, object dataObject = null) : base(localizedMessage, dataObject) { }
        public SecurityException(Expression<Func<string>> localizedMessage, Exception innerException, object dataObject = null) : base(localizedMessage, innerException, dataObject) { }
        protected SecurityException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.Forbidden;
    }
}
