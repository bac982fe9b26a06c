using System;
using Autofac;
using Autofac.Core.Registration;
using Repository.Core.Security;
using Xunit;

namespace Rules.Tests
{
    /// <summary>
    /// 017's disposable work scope runs work in a child scope of the container and lets its failure reach the caller.
    /// </summary>
    public class DisposableWorkScopeTests
    {
        [Fact]
        public void Work_that_fails_to_resolve_or_throws_reaches_the_caller()
        {
            using (var container = new ContainerBuilder().Build())
            {
                var scope = new DisposableWorkScope(container);

                Assert.Throws<InvalidOperationException>(() => scope.Work<ILifetimeScope>(_ => throw new InvalidOperationException()));
                Assert.Throws<ComponentNotRegisteredException>(() => scope.Work<ILifetimeScope, IDisposableWorkScope>((_, __) => { }));
            }
        }
    }
}
