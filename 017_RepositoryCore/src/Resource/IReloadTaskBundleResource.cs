/*
 * Declares two POST routes, /create and /update, each returning a ReloadTask. AddBundle reads a
 * ReloadTaskBundle from the body and UpdateBundle reads a ReloadTaskChange, both bound through the
 * parameter named bundle.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IReloadTaskBundleResource
    {
        #region APPLY ON CREATE BUNDLE
        [RESTMethod(URITemplate = "/create", ID = "ca36373e-cc04-4845-8da3-691a6e2f67cb", Method = HTTPMethod.POST, BodyParameter = "bundle", Public = true)]
        ReloadTask AddBundle(ReloadTaskBundle bundle);
        #endregion

        #region APPLY ON UPDATE BUNDLE
        [RESTMethod(URITemplate = "/update", ID = "e2101461-b1b1-4890-b7bf-c7e8bd175214", Method = HTTPMethod.POST, BodyParameter = "bundle", Public = true)]
        ReloadTask UpdateBundle(ReloadTaskChange bundle);
        #endregion
    }
}
