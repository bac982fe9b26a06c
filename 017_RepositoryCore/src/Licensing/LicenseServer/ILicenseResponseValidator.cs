/*
 * Declares one Validate call over a REST response, given its verb, path, request id and body
 * string.
 */
using Garvovex.Sense.Common.Communication.REST.Client;

namespace Repository.Core.Licensing.LicenseServer
{
    public interface ILicenseResponseValidator
    {
        void Validate(string verb, string path, string requestId, IRestResponse response, string responseString);
    }
}
