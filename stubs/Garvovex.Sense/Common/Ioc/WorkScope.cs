// Stand-in for the maker's Garvovex.Sense.Common.Ioc.IWorkScope/WorkScope: runs a piece of work in its own
// Autofac lifetime scope, with the services it asks for resolved from that scope, and disposes the scope after.
// IChildWorkScopeFactory makes a child scope that carries a given call context.
using System;
using System.Threading.Tasks;
using Autofac;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Garvovex.Sense.Common.Ioc
{
    public interface IWorkScope
    {
        void Work<T1>(Action<T1> action);
        /// <summary>Runs the work in a child scope that carries the given call context.</summary>
        void Work<T1>(Action<T1> action, ICallContext callContext);
        void Work<T1, T2>(Action<T1, T2> action, ICallContext callContext);
        TResult Work<T1, TResult>(Func<T1, TResult> func);
        Task WorkAsync<T1>(Func<T1, Task> func);
        void Work<T1, T2>(Action<T1, T2> action);
        TResult Work<T1, T2, TResult>(Func<T1, T2, TResult> func);
        Task WorkAsync<T1, T2>(Func<T1, T2, Task> func);
        void Work<T1, T2, T3>(Action<T1, T2, T3> action);
        TResult Work<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func);
        Task WorkAsync<T1, T2, T3>(Func<T1, T2, T3, Task> func);
        void Work<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action);
        TResult Work<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> func);
        Task WorkAsync<T1, T2, T3, T4>(Func<T1, T2, T3, T4, Task> func);
        void Work<T1, T2, T3, T4, T5>(Action<T1, T2, T3, T4, T5> action);
        TResult Work<T1, T2, T3, T4, T5, TResult>(Func<T1, T2, T3, T4, T5, TResult> func);
        Task WorkAsync<T1, T2, T3, T4, T5>(Func<T1, T2, T3, T4, T5, Task> func);
        void Work<T1, T2, T3, T4, T5, T6>(Action<T1, T2, T3, T4, T5, T6> action);
        TResult Work<T1, T2, T3, T4, T5, T6, TResult>(Func<T1, T2, T3, T4, T5, T6, TResult> func);
        Task WorkAsync<T1, T2, T3, T4, T5, T6>(Func<T1, T2, T3, T4, T5, T6, Task> func);

        TResult Work<T1, TResult>(Func<T1, TResult> func, ICallContext callContext);
        TResult Work<T1, T2, TResult>(Func<T1, T2, TResult> func, ICallContext callContext);
        void Work<T1, T2, T3>(Action<T1, T2, T3> action, ICallContext callContext);
        TResult Work<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func, ICallContext callContext);
        void Work<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, ICallContext callContext);
        TResult Work<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> func, ICallContext callContext);
        void Work<T1, T2, T3, T4, T5>(Action<T1, T2, T3, T4, T5> action, ICallContext callContext);
        TResult Work<T1, T2, T3, T4, T5, TResult>(Func<T1, T2, T3, T4, T5, TResult> func, ICallContext callContext);
        void Work<T1, T2, T3, T4, T5, T6>(Action<T1, T2, T3, T4, T5, T6> action, ICallContext callContext);
        TResult Work<T1, T2, T3, T4, T5, T6, TResult>(Func<T1, T2, T3, T4, T5, T6, TResult> func, ICallContext callContext);
    }

    public interface IChildWorkScopeFactory
    {
        ILifetimeScope CreateWithCallContext(ILifetimeScope containingScope, ICallContext callContext);
    }

    public class WorkScope : IWorkScope
    {
        private readonly ILifetimeScope _lifetimeScope;
        private readonly ILifetimeScope _root;

        public WorkScope(ILifetimeScope lifetimeScope)
        {
            _lifetimeScope = lifetimeScope;
            _root = (lifetimeScope as Autofac.Core.ISharingLifetimeScope)?.RootLifetimeScope ?? lifetimeScope;
        }

        /// <summary>A scope within the one this work scope was handed, or within the container's once that one has
        /// ended (work that outlives it, such as a callback after its job or request finished).</summary>
        private ILifetimeScope BeginScope()
        {
            try
            {
                return _lifetimeScope.BeginLifetimeScope();
            }
            catch (ObjectDisposedException)
            {
                return _root.BeginLifetimeScope();
            }
        }

        public void Work<T1>(Action<T1> action)
        {
            using (var scope = BeginScope())
            {
                action(scope.Resolve<T1>());
            }
        }

        private ILifetimeScope BeginScope(ICallContext callContext)
        {
            try
            {
                return _lifetimeScope.Resolve<IChildWorkScopeFactory>().CreateWithCallContext(_lifetimeScope, callContext);
            }
            catch (ObjectDisposedException)
            {
                return _root.Resolve<IChildWorkScopeFactory>().CreateWithCallContext(_root, callContext);
            }
        }

        public void Work<T1>(Action<T1> action, ICallContext callContext)
        {
            using (var scope = BeginScope(callContext))
            {
                action(scope.Resolve<T1>());
            }
        }

        public void Work<T1, T2>(Action<T1, T2> action, ICallContext callContext)
        {
            using (var scope = BeginScope(callContext))
            {
                action(scope.Resolve<T1>(), scope.Resolve<T2>());
            }
        }

        public TResult Work<T1, TResult>(Func<T1, TResult> func)
        {
            using (var scope = BeginScope())
            {
                return func(scope.Resolve<T1>());
            }
        }

        public async Task WorkAsync<T1>(Func<T1, Task> func)
        {
            using (var scope = BeginScope())
            {
                await func(scope.Resolve<T1>()).ConfigureAwait(false);
            }
        }

        public void Work<T1, T2>(Action<T1, T2> action)
        {
            using (var scope = BeginScope())
            {
                action(scope.Resolve<T1>(), scope.Resolve<T2>());
            }
        }

        public TResult Work<T1, T2, TResult>(Func<T1, T2, TResult> func)
        {
            using (var scope = BeginScope())
            {
                return func(scope.Resolve<T1>(), scope.Resolve<T2>());
            }
        }

        public async Task WorkAsync<T1, T2>(Func<T1, T2, Task> func)
        {
            using (var scope = BeginScope())
            {
                await func(scope.Resolve<T1>(), scope.Resolve<T2>()).ConfigureAwait(false);
            }
        }

        public void Work<T1, T2, T3>(Action<T1, T2, T3> action)
        {
            using (var scope = BeginScope())
            {
                action(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>());
            }
        }

        public TResult Work<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func)
        {
            using (var scope = BeginScope())
            {
                return func(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>());
            }
        }

        public async Task WorkAsync<T1, T2, T3>(Func<T1, T2, T3, Task> func)
        {
            using (var scope = BeginScope())
            {
                await func(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>()).ConfigureAwait(false);
            }
        }

        public void Work<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action)
        {
            using (var scope = BeginScope())
            {
                action(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>(), scope.Resolve<T4>());
            }
        }

        public TResult Work<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> func)
        {
            using (var scope = BeginScope())
            {
                return func(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>(), scope.Resolve<T4>());
            }
        }

        public async Task WorkAsync<T1, T2, T3, T4>(Func<T1, T2, T3, T4, Task> func)
        {
            using (var scope = BeginScope())
            {
                await func(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>(), scope.Resolve<T4>()).ConfigureAwait(false);
            }
        }

        public void Work<T1, T2, T3, T4, T5>(Action<T1, T2, T3, T4, T5> action)
        {
            using (var scope = BeginScope())
            {
                action(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>(), scope.Resolve<T4>(), scope.Resolve<T5>());
            }
        }

        public TResult Work<T1, T2, T3, T4, T5, TResult>(Func<T1, T2, T3, T4, T5, TResult> func)
        {
            using (var scope = BeginScope())
            {
                return func(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>(), scope.Resolve<T4>(), scope.Resolve<T5>());
            }
        }

        public async Task WorkAsync<T1, T2, T3, T4, T5>(Func<T1, T2, T3, T4, T5, Task> func)
        {
            using (var scope = BeginScope())
            {
                await func(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>(), scope.Resolve<T4>(), scope.Resolve<T5>()).ConfigureAwait(false);
            }
        }

        public void Work<T1, T2, T3, T4, T5, T6>(Action<T1, T2, T3, T4, T5, T6> action)
        {
            using (var scope = BeginScope())
            {
                action(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>(), scope.Resolve<T4>(), scope.Resolve<T5>(), scope.Resolve<T6>());
            }
        }

        public TResult Work<T1, T2, T3, T4, T5, T6, TResult>(Func<T1, T2, T3, T4, T5, T6, TResult> func)
        {
            using (var scope = BeginScope())
            {
                return func(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>(), scope.Resolve<T4>(), scope.Resolve<T5>(), scope.Resolve<T6>());
            }
        }

        public async Task WorkAsync<T1, T2, T3, T4, T5, T6>(Func<T1, T2, T3, T4, T5, T6, Task> func)
        {
            using (var scope = BeginScope())
            {
                await func(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>(), scope.Resolve<T4>(), scope.Resolve<T5>(), scope.Resolve<T6>()).ConfigureAwait(false);
            }
        }

        public TResult Work<T1, TResult>(Func<T1, TResult> func, ICallContext callContext)
        {
            using (var scope = BeginScope(callContext))
            {
                return func(scope.Resolve<T1>());
            }
        }

        public TResult Work<T1, T2, TResult>(Func<T1, T2, TResult> func, ICallContext callContext)
        {
            using (var scope = BeginScope(callContext))
            {
                return func(scope.Resolve<T1>(), scope.Resolve<T2>());
            }
        }

        public void Work<T1, T2, T3>(Action<T1, T2, T3> action, ICallContext callContext)
        {
            using (var scope = BeginScope(callContext))
            {
                action(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>());
            }
        }

        public TResult Work<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func, ICallContext callContext)
        {
            using (var scope = BeginScope(callContext))
            {
                return func(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>());
            }
        }

        public void Work<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, ICallContext callContext)
        {
            using (var scope = BeginScope(callContext))
            {
                action(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>(), scope.Resolve<T4>());
            }
        }

        public TResult Work<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> func, ICallContext callContext)
        {
            using (var scope = BeginScope(callContext))
            {
                return func(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>(), scope.Resolve<T4>());
            }
        }

        public void Work<T1, T2, T3, T4, T5>(Action<T1, T2, T3, T4, T5> action, ICallContext callContext)
        {
            using (var scope = BeginScope(callContext))
            {
                action(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>(), scope.Resolve<T4>(), scope.Resolve<T5>());
            }
        }

        public TResult Work<T1, T2, T3, T4, T5, TResult>(Func<T1, T2, T3, T4, T5, TResult> func, ICallContext callContext)
        {
            using (var scope = BeginScope(callContext))
            {
                return func(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>(), scope.Resolve<T4>(), scope.Resolve<T5>());
            }
        }

        public void Work<T1, T2, T3, T4, T5, T6>(Action<T1, T2, T3, T4, T5, T6> action, ICallContext callContext)
        {
            using (var scope = BeginScope(callContext))
            {
                action(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>(), scope.Resolve<T4>(), scope.Resolve<T5>(), scope.Resolve<T6>());
            }
        }

        public TResult Work<T1, T2, T3, T4, T5, T6, TResult>(Func<T1, T2, T3, T4, T5, T6, TResult> func, ICallContext callContext)
        {
            using (var scope = BeginScope(callContext))
            {
                return func(scope.Resolve<T1>(), scope.Resolve<T2>(), scope.Resolve<T3>(), scope.Resolve<T4>(), scope.Resolve<T5>(), scope.Resolve<T6>());
            }
        }
    }
}
