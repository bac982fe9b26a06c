/*
 * Opens a child Autofac lifetime scope that registers the given call context as ICallContext, and
 * also as IUserContext when it is a UserContext, so components resolved in that scope receive this
 * per-call instance.
 */
using Autofac;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Ioc;
using Repository.Core.Security.UserManagement;

namespace Repository.Core
{
	public class RepositoryChildWorkScopeFactory : IChildWorkScopeFactory
	{
		public ILifetimeScope CreateWithCallContext(ILifetimeScope containingScope, ICallContext callContext)
		{
			return containingScope.BeginLifetimeScope(builder =>
			{
				if (callContext is UserContext user)
				{
					builder.Register(_ => user).As<IUserContext>();
				}

				builder.Register(_ => callContext).As<ICallContext>();
			});
		}
	}
}
