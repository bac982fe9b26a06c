/*
 * Declares two public routes keyed by a Guid in the path and an externalpath query value: one
 * uploads a file and one deletes content.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using System;

namespace Repository.Core.Resource
{
  public interface ISharedContentResource
  {
    /// <summary>
    /// The body is delivered as a file bound to path, accepting FileContentType.ALL, and the call
    /// returns a string.
    /// </summary>
    [RESTMethod(BodyParameter = "path", BodyIsFile = true, Method = HTTPMethod.POST, URITemplate = "/{id}/uploadfile?externalpath={externalpath}", AcceptableFileContentTypes = new FileContentType[] {FileContentType.ALL}, Public = true, ID = "a4fe9778-bf5e-45a7-8258-75fafb5c6f2e")]
    string UploadFile(string path, Guid id, string externalpath);

    [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/{id}/deletecontent?externalpath={externalpath}", Public = true, ID = "c82663e8-64e2-4b1e-8ac4-2bd8701548ac")]
    void DeleteContent(Guid id, string externalpath);
  }
}
