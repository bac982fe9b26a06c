/*
 * Builds the request environment that security rules read, taken from a CallContextSecurity. The
 * context is either parsed from a security string or handed in, and it is kept afterwards.
 * Initialize copies the first value of seven known parameters into the string properties,
 * normalizing the IP address on the way. Other parameters are read on demand through
 * GetTransientAttribute. Key joins the properties and the context into one colon-separated string,
 * cached per instance. SecurityString renders the whole context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common.Communication.REST.Server.CallContext;
using Garvovex.Sense.Communication.Communication;

namespace Repository.Core.Security
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
	public class Environment : IEnvironment
    {
	    /// <summary>
	    /// Kept after Initialize because GetTransientAttribute, Key and SecurityString still read
	    /// from it.
	    /// </summary>
	    private readonly CallContextSecurity _callContext;
	    /// <summary>
	    /// Cache for Key; stays null until the first Key call.
	    /// </summary>
	    private string _key;
	    /// <summary>
	    /// The names of the seven parameters that are copied into properties; Key passes this list
	    /// to _callContext.ToString to build its last segment.
	    /// </summary>
	    private static readonly List<string> _standardKeyList = new List<string>
	                                                         {
		                                                         "OS",
		                                                         "Device",
		                                                         "Browser",
		                                                         "SecureRequest",
		                                                         "IP",
		                                                         "Context",
                                                                 "LicenseContext"
                                                             };

	    /// <summary>
	    /// Builds a fresh context from the optional security string, then fills the properties from
	    /// it.
	    /// </summary>
	    public Environment(string securityString = null)
		{
			_callContext = new CallContextSecurity(securityString);
			Initialize(_callContext);
		}

		/// <summary>
		/// Uses the given context as is, so GetTransientAttribute and SecurityString later read the
		/// caller's object.
		/// </summary>
		public Environment(CallContextSecurity securityContext)
		{
			_callContext = securityContext;
			Initialize(_callContext);
		}

		/// <summary>
		/// Each property gets the first value stored under its parameter, converted by
		/// GenerateString.
		/// </summary>
		private void Initialize(CallContextSecurity securityContext)
        {
            OS = GenerateString(securityContext[HttpConstants.SecurityParameter.OS]);
			Device = GenerateString(securityContext[HttpConstants.SecurityParameter.DEVICE]);
			Browser = GenerateString(securityContext[HttpConstants.SecurityParameter.BROWSER]);
			SecureRequest = GenerateString(securityContext[HttpConstants.SecurityParameter.SECURE_REQUEST]);
            IP = NormalizeIPAddress(GenerateString(securityContext[HttpConstants.SecurityParameter.IPADDR]));            

			Context = GenerateString(securityContext[HttpConstants.SecurityParameter.CONTEXT]);
            LicenseContext = GenerateString(securityContext[HttpConstants.SecurityParameter.LICENSE_CONTEXT]);
		}

        private string NormalizeIPAddress(string ip)
        {
            IPAddress parsedAddress;

            if (IPAddress.TryParse(ip, out parsedAddress))
            {
                if (parsedAddress.IsIPv4MappedToIPv6) // the IP is in IPv6 format, but is a mapper from IPv4
                {
                    return parsedAddress.MapToIPv4().ToString();
                }
                else
                {
                    return parsedAddress.ToString();
                }
            }
            return ip;
        }

	    /// <summary>
	    /// The name is encoded before the lookup and each string value is decoded afterwards, so
	    /// callers work with plain names and values; non-string values pass through untouched, and
	    /// the result is a new list in stored order.
	    /// </summary>
	    public IEnumerable<object> GetTransientAttribute(string attributeName)
        {
            var attribute = _callContext[HttpConstants.EncodeString(attributeName)];
            IList<object> result = new List<object>();

            foreach (var attr in attribute)
            {
                var strAttr = attr as string;
                result.Add(strAttr != null ? HttpConstants.DecodeString(strAttr) : attr);
            }

            return result;
        }

        /// <summary>
        /// Only the first value counts: a missing value or a bool becomes an empty string, and a
        /// string is returned as is. Any other type makes the cast throw InvalidCastException.
        /// </summary>
        private static string GenerateString(IEnumerable<object> obj)
        {
            var first = obj.FirstOrDefault();
            return first == null || first is bool ? "" : (string) first;
        }

        /// <summary>
        /// DataMember gives each property its camel-case serialized name, such as os for OS.
        /// </summary>
        [DataMember(Name = "os")]
        [SecurityAccessible]
        public string OS { get; set; }

        [DataMember(Name = "device")]
        [SecurityAccessible]
        public string Device { get; set; }

        [DataMember(Name = "browser")]
        [SecurityAccessible]
        public string Browser { get; set; }

        [DataMember(Name = "secureRequest")]
        [SecurityAccessible]
        public string SecureRequest { get; set; }

        [DataMember(Name = "ip")]
        [SecurityAccessible]
        public string IP { get; set; }

        [DataMember(Name = "context")]
        [SecurityAccessible]
        public string Context { get; set; }

        [DataMember(Name = "licenseContext")]
        [SecurityAccessible]
        public string LicenseContext { get; set; }

		/// <summary>
		/// Generates a string from all the available fields in the Environment.
		/// If it is called multiple times, it will create the string once
		/// by Environment instance and return the same result for each following call.
		/// </summary>
		public string Key()
        {
            // Segments are joined with colons in a fixed order, and a null property becomes an
            // empty segment, so seven properties plus the rendered context always give eight
            // segments. Because the result is cached, setting a property after the first call
            // leaves the key unchanged.
            return _key ?? (_key = String.Join(":", new[]
                {
                    OS ?? "",
                    Device ?? "",
                    Browser ?? "",
                    SecureRequest ?? "",
                    IP ?? "",
                    Context ?? "",
                    LicenseContext ?? "",
	                _callContext.ToString(_standardKeyList)
                }));
        }

	    public string SecurityString()
	    {
		    // The cast makes the null argument pick the List<string> overload of ToString.
		    return _callContext.ToString((List<string>)null);
	    }
    }
}
