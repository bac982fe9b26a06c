/*
 * Two public GET endpoints for access types: /accesstypeinfo returns AccessTypesInfo and
 * /accesstypeoverview returns AccessTypeOverview.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Resource;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	public interface IAccessTypeInfoResource
	{
		[RESTMethod(URITemplate = "/accesstypeinfo", Method = HTTPMethod.GET, Public = true, ID = "548d54a5-3e9c-4d96-b7b7-30feaabdeea2")]
		AccessTypesInfo GetInfo();

		[RESTMethod(URITemplate = "/accesstypeoverview", Method = HTTPMethod.GET, Public = true, ID = "fb48d762-24ce-48c1-9029-7325a6c2ccb6")]
		AccessTypeOverview Overview();
	}
}
