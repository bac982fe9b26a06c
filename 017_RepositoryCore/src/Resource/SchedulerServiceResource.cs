/*
 * Gives callers the local node's scheduler service record through the injected lookup. It also
 * reports, as a constant, that persistence is shared.
 */
using System.Linq.Expressions;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Exceptions;
using Repository.Core.Resource.Common;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Repository.Core.Validation;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Resource
{
	internal class SchedulerServiceResource : ISchedulerServiceResource
	{
		private readonly ILocalServiceLookup _localServiceLookup;

		public SchedulerServiceResource(ILocalServiceLookup localServiceLookup)
		{
			_localServiceLookup = localServiceLookup;
		}

		public SchedulerService GetLocal() => _localServiceLookup.Get<SchedulerService>();

		/// <summary>
		/// Always returns true. It takes no input and never consults the lookup.
		/// </summary>
		public bool SharedPersistence()
		{
			return true;
		}
	}
}
