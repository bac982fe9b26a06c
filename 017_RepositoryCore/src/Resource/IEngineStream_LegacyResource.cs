/*
 * Declares one GET on the bare /list path that returns engine streams. Unlike every other route
 * here, it is marked Public=false.
 */
namespace Repository.Core.Resource {
    using System.Collections.Generic;
    using System.Security.Principal;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    
    
    public interface IEngineStream_LegacyResource {
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/list", Public=false, ID="efd0af74-3df3-4a0a-b23b-7389697e1a27")]
        System.Collections.Generic.List<global::Repository.Domain.Model.EngineStream> List();
    }
}
