/*
 * Declares two POST endpoints that take log information in the request body, one for application
 * logs and one for management console logs, each bound to a parameter named logInfo with its own
 * model type.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IClientLogResource
    {
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/applicationlog", BodyParameter = "logInfo", Public = true, ID = "c6e6beb2-7750-4e7b-9b62-aad29e2bcefd")]
        void WriteApplicationLog(ApplicationLogInfo logInfo);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/managementconsolelog", BodyParameter = "logInfo", Public = true, ID = "f4fd426e-6ff0-4018-ad49-7bed51bcc02f")]
        void WriteManagmentConsoleLog(ManagementConsoleLogInfo logInfo);
    }
}
