/*
 * Gives callers the proxy service record for the node this process runs on. The class has a single
 * injected ILocalServiceLookup and no other state. GetLocal asks that lookup for the ProxyService
 * type and returns whatever it gives back.
 */
using Repository.Core.Communication;
using Repository.Core.Exceptions;
using Repository.Core.Licensing;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Core;
using Repository.Core.Resource.Support;
using Repository.Core.Seeding.Support;
using Repository.Core.ServerNodes;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Core.Security.UserManagement;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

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

namespace Repository.Core.Resource
{
	internal class ProxyServiceResource : IProxyServiceResource
	{
		/// <summary>
		/// Only collaborator. It is set in the constructor and used by every call.
		/// </summary>
		private readonly ILocalServiceLookup _localServiceLookup;

		public ProxyServiceResource(ILocalServiceLookup localServiceLookup)
		{
			_localServiceLookup = localServiceLookup;
		}

		/// <summary>
		/// The result depends only on the lookup. Nothing in this class filters or copies it.
		/// </summary>
		public ProxyService GetLocal() => _localServiceLookup.Get<ProxyService>();
	}
}
