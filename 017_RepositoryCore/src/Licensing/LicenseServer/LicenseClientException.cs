/*
 * Exception for license service calls that can carry the HTTP status of the response. The facade
 * turns a BadRequest status into an invalid-key license error and handles any other status as a
 * server failure.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

namespace Repository.Core.Licensing.LicenseServer
{
    [Serializable]
    public class LicenseClientException : Exception
    {
        public LicenseClientException() { }

        public LicenseClientException(string message, HttpStatusCode responseStatusCode) : base(message) =>
            ResponseStatusCode = responseStatusCode;

        public LicenseClientException(string message, HttpStatusCode responseStatusCode, Exception innerException) : base(message, innerException) =>
            ResponseStatusCode = responseStatusCode;

        public LicenseClientException(string message) : base(message) { }

        public LicenseClientException(string message, Exception innerException) : base(message, innerException) { }

        protected LicenseClientException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Stays at the default value zero when a constructor without a status code is used, so
        /// such exceptions never match the BadRequest check.
        /// </summary>
        public HttpStatusCode ResponseStatusCode { get; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ResponseStatusCode", ResponseStatusCode);
        }
    }
}
