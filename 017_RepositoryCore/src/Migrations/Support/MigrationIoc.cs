/*
 * Holds a process-wide Autofac lifetime scope for migration code: Setup stores it once, and each
 * Using overload opens a child scope, resolves one to three services, passes them to the callback
 * and disposes the scope when the callback ends. Using dereferences LifetimeScope unchecked, so
 * callers test IsSetup first.
 */
using Autofac;
using System;

namespace Repository.Core.Migrations.Support
{
    public static class MigrationIoc
    {
        public static ILifetimeScope LifetimeScope { get; private set; }

        public static bool IsSetup
        {
            get { return LifetimeScope != null; }
        }

        /// <summary>
        /// A second call throws even with the same scope; passing null leaves IsSetup false, so
        /// Setup can run again.
        /// </summary>
        public static void Setup(ILifetimeScope lifetimeScope)
        {
            if (LifetimeScope != null)
            {
                throw new InvalidOperationException("MigrationIoc already setup");
            }
            LifetimeScope = lifetimeScope;
        }

        /// <summary>
        /// Disposable services that the child scope created are disposed with it, so the action
        /// must not keep them after it returns.
        /// </summary>
        public static void Using<T>(Action<T> action)
        {
            using (var scope = LifetimeScope.BeginLifetimeScope())
            {
                var t = scope.Resolve<T>();
                action.Invoke(t);
            }
        }

        public static void Using<T1, T2>(Action<T1, T2> action)
        {
            using (var scope = LifetimeScope.BeginLifetimeScope())
            {
                // Services resolve in type-argument order; a missing registration throws before
                // the action runs.
                var t1 = scope.Resolve<T1>();
                var t2 = scope.Resolve<T2>();
                action.Invoke(t1, t2);
            }
        }

        public static void Using<T1, T2, T3>(Action<T1, T2, T3> action)
        {
            using (var scope = LifetimeScope.BeginLifetimeScope())
            {
                var t1 = scope.Resolve<T1>();
                var t2 = scope.Resolve<T2>();
                var t3 = scope.Resolve<T3>();
                action.Invoke(t1, t2, t3);
            }
        }

        /// <summary>
        /// The value is returned before the scope closes, so return data rather than a resolved
        /// service, which may already be disposed.
        /// </summary>
        public static TResult Using<T, TResult>(Func<T, TResult> func)
        {
            using (var scope = LifetimeScope.BeginLifetimeScope())
            {
                var t = scope.Resolve<T>();
                return func.Invoke(t);
            }
        }

        public static TResult Using<T1, T2, TResult>(Func<T1, T2, TResult> func)
        {
            using (var scope = LifetimeScope.BeginLifetimeScope())
            {
                var t1 = scope.Resolve<T1>();
                var t2 = scope.Resolve<T2>();
                return func.Invoke(t1, t2);
            }
        }

        public static TResult Using<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func)
        {
            using (var scope = LifetimeScope.BeginLifetimeScope())
            {
                var t1 = scope.Resolve<T1>();
                var t2 = scope.Resolve<T2>();
                var t3 = scope.Resolve<T3>();
                return func.Invoke(t1, t2, t3);
            }
        }
    }
}
