/*
 * Declares the REST contract for the DataMarket license: public GET, POST and PUT endpoints for
 * the license itself, plus non-public endpoints for reading terms acceptance and for posting a
 * license with acceptance as one bundle. Each endpoint takes an optional privileges flag from the
 * query string. The write endpoints take the request body as the item and a control value from the
 * query.
 */
using System;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IDataMarketLicenseResource
    {
        #region DataMarket license

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "?privileges={appendPrivileges}", Public = true,
            ID = "4d89be06-7886-4dba-906d-7b114d28ef1a")]
        License Get(bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/termsacceptance?privileges={appendPrivileges}", Public = false,
            ID = "05f08134-ee48-493b-a33f-0885167fdbab")]
        TermsAcceptance GetTermsAcceptance(bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "?control={control}&privileges={appendPrivileges}", Public = true,
            ID = "913086fe-ac06-432b-9483-5c23b63eb628", BodyParameter = "item")]
        License Add(License item, string control,
            bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/bundle?control={control}&privileges={appendPrivileges}", Public = false,
            ID = "23a38779-f4eb-4d46-bae3-5c3e2b51459d", BodyParameter = "item")]
        DataMarketLicenseBundle AddBundle(DataMarketLicenseBundle item, string control = null, bool appendPrivileges = false);

        /// <summary>
        /// The id in the path selects the license to update, while the body carries the new values.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/{id}?control={control}&privileges={appendPrivileges}", Public = true,
            ID = "7e663e45-305d-4dae-9d5d-5a7052adb168", BodyParameter = "item")]
        License Update(License item, Guid id, string control, bool appendPrivileges = false);
        #endregion
    }
}
