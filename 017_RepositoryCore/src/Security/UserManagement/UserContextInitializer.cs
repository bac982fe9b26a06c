/*
 * Sets up the per-call user context from request data. Three overloads resolve the caller through
 * IUserCache, turn the returned snapshot back into a User with ToUser, and pass it to
 * IUserContext.SetContext together with the security, trace, proxy and request details. The tuple
 * overload first builds a User from directory, id, name and encoded attributes, so the cache gets
 * those details along with the key. The last overload sets a context without any user lookup.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Communication.Server;
using Repository.Domain.Model;

namespace Repository.Core.Security.UserManagement
{
    public class UserContextInitializer : ICallContextInitializer
    {
        private readonly IUserContext _userContext;
        private readonly IUserCache _userCache;

        public UserContextInitializer(IUserContext userContext, IUserCache userCache)
        {
            _userContext = userContext;
            _userCache = userCache;
        }

        /// <summary>
        /// The context receives both the User resolved from the cache and the raw directory and id
        /// that were passed in.
        /// </summary>
        public void Initialize(string security, TraceValue traceValue, string userDirectory, string userId, CallContext.ProxyInformation proxy, IHttpListenerRequestWrapper httpRequest = null, string capabilities = null, string requestSeqId = "", string commandSignature = "", string originatorContextId = "")
        {
            // Replace the context with our and let Repository know that we has requested things on behalf of userId in userDirectory
            User user = _userCache.Get(userDirectory, userId).ToUser();
            _userContext.SetContext(user, security, traceValue, userDirectory, userId, proxy, httpRequest, capabilities, requestSeqId, commandSignature, originatorContextId);
        }

        public void Initialize(string security, TraceValue traceValue, CallContext.ProxyInformation proxy, (string, string, string, IEnumerable<string>) userInfo, IHttpListenerRequestWrapper httpRequest = null, string capabilities = null, string requestSeqId = "", string commandSignature = "", string originatorContextId = "")
        {
            (string userDirectory, string userId, string userName, IEnumerable<string> userAttributes) = userInfo;
            // This object serves only as input to Get. The context user is rebuilt from what the
            // cache returns, so fields set here reach the context only through the cache.
            User user = new User
            {
                UserDirectory = userDirectory,
                UserId = userId,
                Name = userName,
                Attributes = ConvertToUserAttributeList(userAttributes)
            };
            
            User mergedUser = _userCache.Get(user).ToUser();
            _userContext.SetContext(mergedUser, security, traceValue, userDirectory, userId, proxy, httpRequest, capabilities, requestSeqId, commandSignature, originatorContextId);
        }

        private List<UserAttribute> ConvertToUserAttributeList(IEnumerable<string> userAttributes)
        {
            List<UserAttribute> attributeList = new List<UserAttribute>();
            foreach (var attr in userAttributes)
            {
                // Splits on a fixed separator string. RemoveEmptyEntries drops empty parts, so an
                // attribute with an empty type or value yields a single part.
                string[] typeAndValue = attr.Split(new string[] { "q1ikd74a7567q1ik" }, StringSplitOptions.RemoveEmptyEntries);
                // Only exactly two parts are kept. For example, "A", then the separator, then "B"
                // gives type A and value B. Entries with one part or with more than two are
                // dropped without notice.
                if (typeAndValue.Length == 2)
                {
                    attributeList.Add(new UserAttribute{AttributeType = typeAndValue[0], AttributeValue = typeAndValue[1]});
                }
            }
            return attributeList;
        }

        /// <summary>
        /// Works like the first overload but takes security as a CallContextSecurity value and
        /// capabilities as a sequence instead of strings.
        /// </summary>
        public void Initialize(CallContext.CallContextSecurity security, TraceValue traceValue, string userDirectory, string userId, CallContext.ProxyInformation proxy, IHttpListenerRequestWrapper httpRequest = null, IEnumerable<string> capabilities = null, string requestSeqId = "", string commandSignature = "", string originatorContextId = "")
        {
            // Replace the context with our and let Repository know that we has requested things on behalf of userId in userDirectory
            User user = _userCache.Get(userDirectory, userId).ToUser();
            _userContext.SetContext(user, security, traceValue, userDirectory, userId, proxy, httpRequest, capabilities, requestSeqId, commandSignature, originatorContextId);
        }

        /// <summary>
        /// Skips the user cache entirely and passes no directory, id, request sequence id or
        /// command signature.
        /// </summary>
        public void Initialize(string security, TraceValue traceValue, CallContext.ProxyInformation proxy, IHttpListenerRequestWrapper httpRequest = null, string capabilities = null, string originatorContextId="")
        {
            _userContext.SetContext(security, traceValue, proxy, httpRequest, capabilities, originatorContextId);
        }
    }
}
