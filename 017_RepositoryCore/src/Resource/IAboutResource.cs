/*
 * Public GET endpoints for about information: the root path returns an About object, /openapi
 * lists interface names, and /openapi/{interfaceName} returns the spec for one of them as an
 * untyped object.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Resource;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	public interface IAboutResource
	{
		[RESTMethod(URITemplate = "", Method = HTTPMethod.GET, Public = true, ID = "65d540ef-b3b9-4678-ae24-2d8abdc304cc")]
		About GetAbout();

		[RESTMethod(URITemplate = "/openapi", Method = HTTPMethod.GET, Public = true, ID = "4eadfcb2-3b2d-4010-be8d-c22e223a0f15")]
		List<string> GetInterfaces();
		
		[RESTMethod(URITemplate = "/openapi/{interfaceName}", Method = HTTPMethod.GET, Public = true, ID = "845fa020-0e5b-4af8-a408-7dd0738fc251")]
		object GetOpenApiSpec(string interfaceName);
	}
}
