/*
 * Declares one public GET that takes a server node configuration Guid as the last segment of
 * /start/ and returns a string.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using System;

namespace Repository.Core.Resource
{
  public interface IServerNodeRegistrationResource
  {
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/start/{serverNodeConfigurationID}", Public = true, ID = "c3990257-0dd0-4dc1-a3db-0f2563e6f617")]
    string Start(Guid serverNodeConfigurationID);
  }
}
