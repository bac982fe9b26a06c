/*
 * Declares two POST endpoints that register and activate a server node, each taking its container
 * object from the request body.
 */
using System;
using Repository.Domain.Model;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
    public interface IConfigurationResource
    {
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/servernode/register", BodyParameter = "serverNodeRegistrationContainer", Public = true, ID = "e25f1b50-3faa-4b29-94c0-d8ff5f88c7e4")]
        void RegisterServerNode(ServerNodeRegistrationContainer serverNodeRegistrationContainer);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/servernode/activate", BodyParameter = "serverNodeActivationContainer", Public = true, ID = "5ea138fc-ee61-4238-a9ec-a414d4a5e126")]
        void ActivateServerNode(ServerNodeActivationContainer serverNodeActivationContainer);
    }

    /// <summary>
    /// Adds a settable Action for registration completion; unlike the inherited methods, this
    /// property carries no RESTMethod attribute.
    /// </summary>
    public interface IConfigurationResourceEx : IConfigurationResource
    {
        Action ServerNodeRegistrationCompletedAction { get; set; }
    }
}
