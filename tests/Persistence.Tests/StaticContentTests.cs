using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac;
using Repository.Core;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Seeding;
using Repository.Core.StaticContent;
using Repository.Core.StaticContent.Common;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Xunit;

namespace Persistence.Tests
{
    // On the one PostgreSQL fixture of PersistenceTests.
    public partial class PersistenceTests
    {
        // As the service's start: the default service cluster (its static content root), the service accounts, the file
        // extensions and the default whitelists; the caller, who owns what is added, is the repository's service account.
        private static ITransactionUtility StaticContentSetUp(ILifetimeScope scope)
        {
            DefaultCluster(scope);
            var transactions = scope.Resolve<ITransactionUtility>();
            foreach (var seeder in scope.Resolve<IEnumerable<ISeeder>>().Where(s => s is ServiceAccountSeeder || s is MimeTypeSeeder || s is FileExtensionWhiteListSeeder).OrderByDescending(s => s.Priority()))
                transactions.RunInTransaction(TransactionFlags.MinReqMark, () => seeder.Seed(new VersionInfo(0, new Version())));
            scope.Resolve<IUserContext>().Push(scope.Resolve<IModelRepository<User>>().GetAll(u => u.UserId == "sa_repository").Single());
            return transactions;
        }

        // A content library file uploaded under a sub-folder is stored with that folder below the static content root,
        // and deleting the library removes the library's folder.
        [Fact]
        public void ContentLibraryUploadIsStoredUnderTheStaticContentRootAndDeletedWithTheLibrary()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                var transactions = StaticContentSetUp(scope);
                var library = Added(scope, new ContentLibrary { Name = "Logos" + Guid.NewGuid().ToString("N"), Type = "Media" });
                var upload = Path.GetTempFileName();
                File.WriteAllText(upload, "body{}");

                scope.Resolve<IContentLibraryReferencesHandler>().UploadFile(new UploadFileInfo(upload, "css/style.css"), library.Name, false);

                var folder = Path.Combine(scope.Resolve<IRepositoryFolderInformation>().StaticContentRootFolder, "Content", library.Name);
                Assert.Equal("body{}", File.ReadAllText(Path.Combine(folder, "css", "style.css")));
                transactions.RunInTransaction(() => scope.Resolve<IModelRepository<ContentLibrary>>().Delete(library.ID));
                Assert.False(Directory.Exists(folder));
            }
        }

        // App content uploaded to an app is removed with the app: its folder below the static content root goes.
        [Fact]
        public void AppContentIsDeletedWithItsApp()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                var transactions = StaticContentSetUp(scope);
                var app = Added(scope, new App { Name = "Sales" + Guid.NewGuid().ToString("N") });
                var upload = Path.GetTempFileName();
                File.WriteAllText(upload, "a");

                scope.Resolve<IAppContentReferencesHandler>().UploadFile(new UploadFileInfo(upload, "a.txt"), app.ID, false, false);

                var folder = Path.Combine(scope.Resolve<IRepositoryFolderInformation>().StaticContentRootFolder, "AppContent", app.ID.ToString());
                Assert.True(File.Exists(Path.Combine(folder, "a.txt")));
                transactions.RunInTransaction(() => scope.Resolve<IModelRepository<App>>().Delete(app.ID));
                Assert.False(Directory.Exists(folder));
            }
        }

        // A quota that limits each file but leaves the library size unlimited (-1) takes a file within the limit.
        [Fact]
        public void AppContentWithinTheFileLimitIsTakenWhenTheLibrarySizeIsUnlimited()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                var transactions = StaticContentSetUp(scope);
                var quota = Added(scope, new AppContentQuota { MaxFileSize = 1024, MaxLibrarySize = -1 });
                try
                {
                    var app = Added(scope, new App { Name = "Quota" + Guid.NewGuid().ToString("N") });
                    var upload = Path.GetTempFileName();
                    File.WriteAllText(upload, "a");

                    scope.Resolve<IAppContentReferencesHandler>().UploadFile(new UploadFileInfo(upload, "a.txt"), app.ID, false, false);

                    var folder = Path.Combine(scope.Resolve<IRepositoryFolderInformation>().StaticContentRootFolder, "AppContent", app.ID.ToString());
                    Assert.True(File.Exists(Path.Combine(folder, "a.txt")));
                }
                finally
                {
                    transactions.RunInTransaction(() => scope.Resolve<IModelRepository<AppContentQuota>>().Delete(quota.ID));
                }
            }
        }

        // A data location under the repository root token is found below the repository folder, not the static content root.
        [Fact]
        public void RepositoryRootDataLocationIsBelowTheRepositoryFolder()
        {
            using (var scope = fixture.Container.BeginLifetimeScope())
            using (scope.Resolve<IPrivileges>().DisableSecurity())
            {
                DefaultCluster(scope);
                var folders = scope.Resolve<IRepositoryFolderInformation>();

                Assert.Equal(Path.Combine(folders.RepositoryFolder, "a.txt"), scope.Resolve<IFileDataLocationTranslator>().GetDataLocationOnDisk(Path.Combine("%RepositoryRoot%", "a.txt")));
            }
        }
    }
}
