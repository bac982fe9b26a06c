/*
 * Static helpers for user sync: list materialising, attribute comparison, attribute filtering,
 * building the user filter set and describing a connector for log messages. Comparison failures of
 * any kind yield false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Users.Support
{
    public static class UserSyncWorkerHelper
    {
        /// <summary>
        /// Returns the same instance when it already implements IList, so callers may be working
        /// with the caller's collection; null stays null.
        /// </summary>
        internal static IList<T> ToList<T>(IEnumerable<T> enumerable) => enumerable == null ? null : (enumerable as IList<T> ?? enumerable.ToList());

        public static bool AreEqual(HashSet<UdcAttribute> externAttrs, IList<UserAttribute> dbAttrs)
        {
            // Different counts return false before any dictionary is built.
            if (externAttrs.Count != dbAttrs.Count)
                return false;

            try
            {
                // The key joins type and external id; e.g. type "T" and id "5" give "T5".
                // Duplicate keys throw, which the catch turns into false.
                var dbAttrsDictionary = dbAttrs.ToDictionary(item => item.AttributeType + item.ExternalId);
                foreach (var udcAttribute in externAttrs)
                {
                    if (!dbAttrsDictionary.TryGetValue(udcAttribute.Type + udcAttribute.Id, out UserAttribute dbAttr))
                        return false;

                    // A null stored AttributeValue throws here and is reported as not equal by the
                    // catch.
                    if (!dbAttr.AttributeValue.Equals(udcAttribute.FullName))
                        return false;

                    if (!dbAttr.AttributeType.Equals(udcAttribute.Type))
                        return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Materialised with ToList so the filter is evaluated once.
        /// </summary>
        internal static IEnumerable<UdcAttribute> AttrsOf(this UdcEntity entity, AttributeType type) => entity.Attributes.Where(a => a.TypeAsEnum == type).ToList();

        /// <summary>
        /// A null or empty array yields null, which StoreUsers reads as no filter at all.
        /// </summary>
        internal static HashSet<string> MakeHash(string[] usersToFilterOn) => usersToFilterOn != null && usersToFilterOn.Length > 0 ? new HashSet<string>(usersToFilterOn) : null;

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        public static string TryGetUdcName(IUserDirectoryConnector udc, string userDirectoryName = null)
        {
            // For a SafeUserDirectoryConnector the wrapped connector's type is reported; with no
            // connector the interface type is used.
            var type = udc == null ? typeof(IUserDirectoryConnector) : (udc as SafeUserDirectoryConnector != null ? (udc as SafeUserDirectoryConnector).WrappedUdcType : udc.GetType());
            if (userDirectoryName == null && udc != null)
            {
                try
                {
                    // Reading the name can throw; the name is then just omitted from the text.
                    userDirectoryName = udc.UserDirectoryName;
                }
                catch
                {
                    //ignored
                }
            }

            // Gives e.g. "'CORP' of type X", or " of type X" when no name is known.
            return (userDirectoryName == null ? "" : ("'" + userDirectoryName + "'")) + " of type " + type;
        }
    }
}
