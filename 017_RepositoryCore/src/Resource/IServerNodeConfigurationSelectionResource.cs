using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Resource
{
	/// <summary>
	/// Selection-scoped write of synthetic server node configuration data. The PUT takes a
	/// SyntheticRootEntity from the body, with the selection id in the path.
	/// </summary>
	public interface IServerNodeConfigurationSelectionResource
	{
		/// <summary>
		/// Updates data in the synthetic data provider
		/// </summary>
		/// <param name="item">Item to update</param>
		/// <param name="id">Id of the selection</param>
		/// <param name="filter">Not for use in the table resource</param>
		[RESTMethod(Method = HTTPMethod.PUT, Public = true, BodyParameter = "item", URITemplate = "/{id}/servernodeconfiguration/synthetic?filter={filter}",ID = "c9c85d88-0a9a-4f09-aa4f-fd14a09916af")]
		void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);
	}
}
