/*
 * Builds the synchronization module's Autofac container from mocked folder, host, logging and
 * repository services plus the real file system, resolves the log entity worker through it, and
 * checks how a rolled log's path maps to an archive path and back. The mocks give a log folder and
 * an archive root under one temp folder and the host name node1. Only paths are compared.
 */
using System.IO;
using Autofac;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Moq;
using Repository.Core;
using Repository.Core.IO;
using Repository.Core.Repository.Common;
using Repository.Core.Synchronization;
using Repository.Core.Util;
using Repository.Synchronization.IoC;
using Xunit;

namespace Services.Tests
{
    /// <summary>
    /// A rolled log is archived under &lt;archive root&gt;/&lt;host&gt; with its path below the log
    /// folder, and its stored location is that path relative to the archive root.
    /// </summary>
    public class LogArchiveNameTests
    {
        [Fact]
        public void Archive_name_keeps_the_path_below_the_log_folder_under_the_host()
        {
            var root = Path.Combine(Path.GetTempPath(), "archive-name-test");
            var logFolder = Path.Combine(root, "Log");
            var archiveRoot = Path.Combine(root, "ArchivedLogs");
            var folders = new Mock<IRepositoryFolderInformation>();
            folders.Setup(f => f.LogFolder).Returns(logFolder);
            folders.Setup(f => f.ArchivedLogsRootFolder).Returns(archiveRoot);
            var system = new Mock<ISystemInformation>();
            // The host name becomes the first folder below the archive root in both expected
            // results.
            system.Setup(s => s.HostName).Returns("node1");

            var builder = new ContainerBuilder();
            builder.RegisterModule<SynchronizationInjectionModule>();
            // DefaultValue.Mock makes members of the log manager that return interfaces hand back
            // further mocks instead of null.
            builder.RegisterInstance(new Mock<IQSLogManager> { DefaultValue = DefaultValue.Mock }.Object);
            builder.RegisterInstance(system.Object);
            builder.RegisterInstance(folders.Object);
            builder.RegisterInstance(new Mock<ISecurityAwareRepository>().Object);
            builder.RegisterInstance(new Mock<IStreamValidator>().Object);
            // Registered as a type, so the container builds a real file system rather than a mock.
            builder.RegisterType<FileSystem>().As<IFileSystem>();

            using (var container = builder.Build())
            {
                // Resolved through the module, so the worker's dependencies are filled from the
                // instances registered above.
                var worker = container.Resolve<IRepositoryLogEntityManagerWorker>();
                var rolled = Path.Combine(logFolder, "Repository", "Trace", "Repository_Trace_2024-01-31T12.00.00Z.log");

                var archived = worker.GetFilenameForArchive(rolled);

                Assert.Equal(Path.Combine(archiveRoot, "node1", "Repository", "Trace", "Repository_Trace_2024-01-31T12.00.00Z.log"), archived);
                Assert.Equal(Path.Combine("node1", "Repository", "Trace", "Repository_Trace_2024-01-31T12.00.00Z.log"), worker.ConvertToFileLocation(archived));
            }
        }
    }
}
