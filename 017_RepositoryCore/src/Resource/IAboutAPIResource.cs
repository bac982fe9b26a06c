/*
 * REST contract describing the API itself: method descriptions, defaults, relations and enum
 * descriptions, each a public GET whose query placeholders bind to the method arguments by name.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Resource;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IAboutAPIResource
    {
        /// <summary>
        /// extended, method and format are optional query values; extended defaults to false,
        /// method and format to null.
        /// </summary>
        [RESTMethod(URITemplate = "/description?extended={extended}&method={method}&format={format}", Method = HTTPMethod.GET, Public = true, ID = "15ae5962-4782-4f96-bbf7-0084395f615c")]
        List<string> GetDescription(bool extended = false, string method = null, string format = null);

        /// <summary>
        /// The query key is listentries in lower case, while the placeholder {listEntries} matches
        /// the parameter name.
        /// </summary>
        [RESTMethod(URITemplate = "/default?listentries={listEntries}", Method = HTTPMethod.GET, Public = true, ID = "3d1a3502-a020-4a37-8da3-90b7e030792e")]
        Dictionary<string, object> GetAllDefaults(bool listEntries = true);

        [RESTMethod(URITemplate = "/relations", Method = HTTPMethod.GET, Public = true, ID = "ffb2e685-46ef-49f8-b65d-007ef6d743bd")]
        List<string> GetRelations();

        [RESTMethod(URITemplate = "/enums", Method = HTTPMethod.GET, Public = true, ID = "25c796ae-8bf6-438d-85bc-2de02b213bdd")]
        Dictionary<string, EnumDescription> GetEnumDescriptions();
    }
}
