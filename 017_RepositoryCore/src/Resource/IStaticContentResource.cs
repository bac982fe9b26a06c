using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Lists files found at path through GET "/enumerateFiles". path has no default, so the caller
    /// must always supply it; what an empty or unknown path returns depends on the implementation.
    /// </summary>
    public interface IStaticContentResource
    {
        /// <summary>
        /// List files in the specified path.
        /// </summary>
        /// <param name="path">
        /// The Path.
        /// </param>
        /// <returns>
        /// The files found
        /// </returns>
        [RESTMethod(URITemplate = "/enumerateFiles?path={path}", Method = HTTPMethod.GET, Public = true, ID = "071cda1f-7d8d-4ad5-a064-64a60f6ce0ab")]
        List<EnumeratedFile> EnumerateFiles(string path);
    }
}
