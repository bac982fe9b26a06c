// Stand-in for the maker's Garvovex.Sense.Communication.Communication.CommunicationConstants: the service accounts
// (INTERNAL\sa_<service>) the product's own services call with.
using System;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Garvovex.Sense.Communication.Communication
{
    public static class CommunicationConstants
    {
        public static readonly string[] ServiceAccountServices =
        {
            "repository", "proxy", "scheduler", "engine", "printing", "hub", "reporting", "garvovexview", "api", "converter"
        };

        /// <summary>True for INTERNAL\sa_&lt;service&gt; where the service is one of the product's services.</summary>
        public static bool IsValidServiceAccount(string userDirectory, string userId)
        {
            return userDirectory.IsServiceAccount(userId)
                   && ServiceAccountServices.Contains(userId.Substring(CallContextExtensions.ServiceAccountPrefix.Length), StringComparer.OrdinalIgnoreCase);
        }
    }
}
