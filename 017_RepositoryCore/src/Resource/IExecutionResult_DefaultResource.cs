/*
 * Declares one GET that returns a default execution result, keyed by listentries.
 * GetAllAsCondensed uses the same /executionresult path with other query keys.
 */
namespace Repository.Core.Resource {
    using System.Security.Principal;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    
    
    public interface IExecutionResult_DefaultResource {
        [RESTMethodAttribute(Method=Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.Get, URITemplate="/executionresult?listentries={listEntries}", Public=true, ID="d0f490b4-938c-cbd3-fb76-2eebab0941ad")]
        global::Repository.Domain.Model.ExecutionResult GetDefault(bool listEntries = true);
    }
}
