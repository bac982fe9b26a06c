/*
 * Extension method that turns an exception and its InnerException chain into one string, recursing
 * once per inner exception.
 */
using System;
using System.Globalization;

namespace Repository.Core.Resource.Support
{
    internal static class RequestAccessTypeResourceUtil
    {
        public static string GetExceptionMessages(this Exception exception)
        {
            if (exception.InnerException != null)
            {
                // Example: an InvalidOperationException "a" wrapping an ArgumentException "b"
                // gives "Exception: InvalidOperationException, Message: a --> Exception:
                // ArgumentException, Message: b ". Every level that has an inner exception adds
                // the arrow and a trailing space.
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Exception: {0}, Message: {1} --> {2} ",
                    exception.GetType().Name,
                    exception.Message,
                    GetExceptionMessages(exception.InnerException));
            }

            return string.Format(
                CultureInfo.InvariantCulture, "Exception: {0}, Message: {1}", exception.GetType().Name, exception.Message);
        }
    }
}
