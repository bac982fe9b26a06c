/*
 * Declares a single public REST endpoint that posts a UserInput body, bound by the name input, and
 * returns a list of UserLicenseActions.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ILicenseRuleResource
    {
        /// <summary>
        /// The privileges query value fills appendprivileges, whose C# default is false.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = @"/useractions?privileges={appendprivileges}",
             BodyParameter = "input", Public = true, ID = "a15ca627-1471-418f-8cc0-4931ccae4df7")]
        List<UserLicenseActions> GetUserActions(UserInput input, bool appendprivileges = false);
    }
}
