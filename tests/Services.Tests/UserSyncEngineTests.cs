/*
 * Drives the user sync engine on the test thread. An inline thread runs the engine's loop inside
 * Start, a queue hands out the jobs queued before Start, and a work scope mock passes each unit of
 * work straight to mocked sync and delete workers. The directory factory mocks return copies of a
 * two-entry map from guid to connectors named DIRA and DIRB. The test queues named-user syncs with
 * mixed-case directory names, a full sync and a delete for the second directory, and jobs for an
 * unknown name and guid, then verifies the worker calls left after one Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.Logging;
using Garvovex.Sense.UserDirectoryConnector;
using Moq;
using Repository.Core.Security;
using Repository.Users;
using Repository.Users.Factories;
using Repository.Users.Support;
using Repository.Users.Wrappers;
using Xunit;

namespace Services.Tests
{
    /// <summary>
    /// The user sync engine plans the jobs queued meanwhile as one batch: named-user imports of a
    /// directory merge, a full import or delete of a directory covers them, a delete wins over an
    /// import, and jobs for unknown directories are dropped.
    /// </summary>
    public class UserSyncEngineTests
    {
        /// <summary>
        /// Start runs the body on the calling thread, so engine.Start returns only after the loop
        /// ends; Abort and Sleep do nothing, so no wait in the engine costs time.
        /// </summary>
        private class InlineThread : IThreadWrapper
        {
            private readonly ThreadStart _start;
            public InlineThread(ThreadStart start) => _start = start;
            public void Start() => _start();
            public void Abort() { }
            public void Sleep(TimeSpan timeout) { }
        }

        /// <summary>Hands out what was queued; then reports the queue disposed, which ends the engine.</summary>
        private class QueuedJobs : IRemainingJobsQueue
        {
            /// <summary>
            /// An unsynchronized queue is enough because every call happens on the test thread.
            /// </summary>
            private readonly Queue<UserJob> _jobs = new Queue<UserJob>();
            public void Add(UserJob item) => _jobs.Enqueue(item);
            /// <summary>
            /// Returns (false, null) once empty instead of blocking.
            /// </summary>
            public Tuple<bool, UserJob> TryTake() => _jobs.Count > 0 ? Tuple.Create(true, _jobs.Dequeue()) : Tuple.Create(false, (UserJob)null);
            /// <summary>
            /// Throws on every call, whatever is still queued.
            /// </summary>
            public UserJob Take() => throw new ObjectDisposedException("jobs");
            public void Dispose() { }
        }

        /// <summary>
        /// Only the directory name is set up; every other member returns Moq defaults.
        /// </summary>
        private static IUserDirectoryConnector Connector(string name)
        {
            var connector = new Mock<IUserDirectoryConnector>();
            connector.Setup(c => c.UserDirectoryName).Returns(name);
            return connector.Object;
        }

        [Fact]
        public void Queued_jobs_are_merged_per_directory_before_they_run()
        {
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            var directories = new Dictionary<Guid, IUserDirectoryConnector> { { a, Connector("DIRA") }, { b, Connector("DIRB") } };
            var udFactory = new Mock<IUserDirectoryFactory>();
            // A new copy per call, so whatever the engine does to a returned map leaves the shared
            // map unchanged for later calls.
            udFactory.Setup(f => f.GetAllUserDirectories(It.IsAny<Guid[]>())).Returns(() => new Dictionary<Guid, IUserDirectoryConnector>(directories));
            udFactory.Setup(f => f.GetValidUserDirectories(It.IsAny<Guid[]>())).Returns(() => new Dictionary<Guid, IUserDirectoryConnector>(directories));

            var syncWorker = new Mock<ISyncUsersWorker>();
            var deleteWorker = new Mock<IUserDeleteWorker>();
            var privileges = new Mock<IPrivileges> { DefaultValue = DefaultValue.Mock }.Object;
            var workScope = new Mock<IWorkScope>();
            // Each Work overload runs the given action at once with the mock worker and
            // privileges, so the engine's calls land on syncWorker and deleteWorker where Verify
            // can see them.
            workScope.Setup(w => w.Work(It.IsAny<Action<ISyncUsersWorker, IPrivileges>>()))
                .Callback<Action<ISyncUsersWorker, IPrivileges>>(work => work(syncWorker.Object, privileges));
            workScope.Setup(w => w.Work(It.IsAny<Action<IUserDeleteWorker, IPrivileges>>(), It.IsAny<ICallContext>()))
                .Callback<Action<IUserDeleteWorker, IPrivileges>, ICallContext>((work, context) => work(deleteWorker.Object, privileges));

            var engine = new UserSyncEngine(new Mock<IQSLogManager> { DefaultValue = DefaultValue.Mock }.Object,
                new Mock<IUserDirectoryConnectorFactory>().Object, udFactory.Object, new Mock<IUserDirectorySettingTools>().Object,
                start => new InlineThread(start), workScope.Object, new QueuedJobs());
            var caller = new Mock<ICallContext>().Object;

            // "dira" and "DirA" are both expected to reach DIRA, so the directory name is matched
            // regardless of case, and their users merge into one call.
            engine.SyncUserDirectory("dira", "u1");
            engine.SyncUserDirectory("DirA", "u2");
            // This named sync is expected never to run, because the same directory is deleted
            // later in the batch.
            engine.SyncUserDirectory("dirb", "u3");
            // An unknown directory name is expected to be dropped without any worker call.
            engine.SyncUserDirectory("nosuch", "x");
            // Expected to be covered by the later delete of the same directory.
            engine.SyncUserDirectories(b);
            engine.DeleteUserDirectoryAndUsers(caller, b);
            // An unknown guid is expected to be dropped too.
            engine.DeleteUserDirectoryAndUsers(caller, Guid.NewGuid());
            // Because of InlineThread, the whole batch has run by the time Start returns.
            engine.Start();

            // The merged ids may come in any order, so they are sorted before comparing.
            syncWorker.Verify(w => w.Work(a, It.Is<string[]>(ids => ids.OrderBy(id => id).SequenceEqual(new[] { "u1", "u2" }))), Times.Once);
            syncWorker.Verify(w => w.Work(b, It.IsAny<string[]>()), Times.Never);
            // No full sync runs at all: the one queued lost to the delete.
            syncWorker.Verify(w => w.Work(It.IsAny<Guid[]>()), Times.Never);
            deleteWorker.Verify(w => w.Work(It.Is<Guid[]>(ids => ids.SequenceEqual(new[] { b }))), Times.Once);
            // Exactly one delete call overall, so the unknown guid never reached the delete
            // worker.
            deleteWorker.Verify(w => w.Work(It.IsAny<Guid[]>()), Times.Once);
        }
    }
}
