using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Resource
{
	/// <summary>
	/// Server node configuration routes relative to the resource base. Add takes a creation
	/// container in the body and returns a result container with the created objects. Update is the
	/// only route here with CanPartialUpdate = true, so a PUT may send only some fields. GetLocal
	/// is a GET on the literal /local segment.
	/// </summary>
	public interface IServerNodeConfigurationResource
	{
		/// <summary>
		/// Creates a server node configuration container for UI use
		/// </summary>
		/// <returns>A container of types and values required to create a new server node</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/container",ID = "0fb43716-8585-4589-823a-7473fc5288fe")]
		ServerNodeCreationContainer Get();

		/// <summary>
		/// Creates a new serverNode and serverNodeConfiguration object with the type and linkedservices specified in the container
		/// </summary>
		/// <returns>Created objects and http communication status</returns>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, URITemplate = "/container?privileges={appendPrivileges}", BodyParameter = "item",ID = "e5854dea-c95a-4c2b-b3c8-9e7228badb17")]
		ServerNodeResultContainer Add(ServerNodeCreationContainer item, bool appendPrivileges = false);

		/// <summary>
		/// Partially updates given server node configuration
		/// </summary>
		/// <param name="item">Item to update</param>
		/// <param name="id">The id of the item to update.</param>
		/// <param name="appendPrivileges">When appendPrivileges=true the item will be a CommunicationsObject with item and privileges</param>
		/// <returns>The item as a CommunicationsObject with item and privileges</returns>
		[RESTMethod(Method = HTTPMethod.PUT, Public = true, URITemplate = "/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true,ID = "e8cbf07b-78ce-4632-a190-b0cea6107ca5")]
		ServerNodeConfiguration Update(ServerNodeConfiguration item, Guid id, bool appendPrivileges = false);

		/// <summary>
		/// Returns the result of the master and node privilege of creating a servernodeconfiguration
		/// </summary>
		/// <param name="item">Item for which we want the preview privilege result</param>
		/// <returns>The result of the privilege</returns>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, URITemplate = "/previewcreateprivilege", BodyParameter = "item",ID = "8bb3f217-a0fc-40cb-b772-feb988a83bc7")]
		bool PreviewCreatePrivilege(ServerNodeConfiguration item);

		/// <summary>
		/// Gets the local servernodeconfiguration
		/// </summary>
		/// <returns>The local servernodeconfiguration</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate="/local",ID = "ce98be85-2be1-4274-bc05-3f1c6bc9b6de")]
		ServerNodeConfiguration GetLocal();
	}
}
