/*
 * Gives callers the engine service record for the node this process runs on. The class holds no
 * state beyond the injected ILocalServiceLookup. GetLocal hands the request straight to that
 * lookup, so how the local node is found and what comes back on a miss are decided there, not
 * here.
 */
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Lef;
using Garvovex.Sense.Logging;
using Repository.Core.Communication;
using Repository.Core.Exceptions;
using Repository.Core.Licensing;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Core;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Repository.Core.Seeding.Support;
using Repository.Core.ServerNodes;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Garvovex.Sense.IO;





namespace Repository.Core.Resource
{
	internal class EngineServiceResource : IEngineServiceResource
	{
		/// <summary>
		/// Only collaborator. It is set once in the constructor and never replaced, so every call
		/// goes through the same lookup instance.
		/// </summary>
		private readonly ILocalServiceLookup _localServiceLookup;

		public EngineServiceResource(ILocalServiceLookup localServiceLookup)
		{
			_localServiceLookup = localServiceLookup;
		}

		/// <summary>
		/// The generic type argument alone picks which service record is fetched. The proxy and
		/// scheduler resources call the same lookup with their own service types.
		/// </summary>
		public EngineService GetLocal() => _localServiceLookup.Get<EngineService>();
	}

}
