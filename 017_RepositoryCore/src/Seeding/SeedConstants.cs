/*
 * Holds the fixed values that the seeders share: the seed data version, a scale of seeder
 * priorities, well-known names, fixed GUIDs for seeded records, and two helpers that build a
 * service account name and the engine apps folder. ServerNodeConfigurationSeeder and
 * ServiceAccountSeeder read their priority, node name, account names and engine folder from here.
 * Each GUID is parsed from a literal, so any record that takes one gets the same identifier on
 * every run and every installation.
 */
using System;
using System.IO;

namespace Repository.Core.Seeding
{
    public static class SeedConstants
    {
        /// <summary>
        /// The Database version
        /// </summary>
        public const long VERSION = 202102251326;
        
        // Seeder priorities, where higher priority seeders run first
        public const int SEEDER_HIGH_PRIO = 10;
        /// <summary>
        /// Priorities 9 down to 0 sit between SEEDER_HIGH_PRIO and SEEDER_FINAL_PRIO, so a seeder
        /// can be placed after the high-priority ones without writing a bare number.
        /// </summary>
        public const int SEEDER_LOW_PRIO_9 = 9;
        public const int SEEDER_LOW_PRIO_8 = 8;
        public const int SEEDER_LOW_PRIO_7 = 7;
        public const int SEEDER_LOW_PRIO_6 = 6;
        public const int SEEDER_LOW_PRIO_5 = 5;
        public const int SEEDER_LOW_PRIO_4 = 4;
        public const int SEEDER_LOW_PRIO_3 = 3;
        public const int SEEDER_LOW_PRIO_2 = 2;
        public const int SEEDER_LOW_PRIO_1 = 1;
        public const int SEEDER_LOW_PRIO_0 = 0;
        /// <summary>
        /// At -1 this is below every other priority, so under the higher-runs-first rule a seeder
        /// returning it runs last. VersionSeeder uses it, so the new seed data version is written
        /// after the other seeders have run.
        /// </summary>
        public const int SEEDER_FINAL_PRIO = -1;

        /// <summary>
        /// The seed version of the file extension white list introduction
        /// </summary>
        public const long FILE_EXTENSION_WHITE_LIST_INTRODUCTION_SEED_VERSION = 201705051107;

        /// <summary>
        /// Adds the "sa_" prefix to the lowercased name, so "Proxy" becomes "sa_proxy". Lowercasing
        /// with the invariant culture keeps the result the same on every machine locale. A null
        /// serviceName throws.
        /// </summary>
        public static string GetServiceAccountName(string serviceName)
        {
            return "sa_" + serviceName.ToLowerInvariant();
        }

        public const string CENTRAL_NODE_NAME = "Central";
        //Use C# initialisers to allow static initialisation timing
        public static Guid EveryoneStreamId = Guid.Parse("AAEC8D41-5201-43AB-809F-3063750DFAFD");
        /// <summary>
        /// Guid is not a compile-time constant type, so these identifiers are static fields, parsed
        /// once when the class is initialised, rather than const.
        /// </summary>
        public static Guid MonitoringAppsStreamId = Guid.Parse("A70CA8A5-1D59-4CC9-B5FA-6E207978DCAF");
        public const string CONTENT_LIBRARY_MEDIA_TYPE = "Media";
        /// <summary>
        /// Both the content library and the folder connections have fixed IDs, so seeders and
        /// lookups can refer to the same record without querying for it by name.
        /// </summary>
        public static Guid DefaultContentLibraryId = Guid.Parse("365CDDF2-1181-4204-8800-E9A46FE3B127");
        public static Guid FileUploadFolderConnectionId = Guid.Parse("47A1CFD8-F70E-4A98-A00D-00FCA6C8E253");
        public static Guid ArchivedLogsFolderConnectionId = Guid.Parse("059B0778-1D27-4398-8973-300484554382");
        public static Guid AppContentQuotaId = Guid.Parse("1001A995-E85D-4ECD-AA17-B66F3AC20C43");
        public static Guid SeedIdLicenseMonitor = Guid.Parse("D49A4277-DB35-4F4C-80B9-1AA71A744CC2");
        public static Guid SeedIdOperationsMonitor = Guid.Parse("494F8BB5-8729-429D-9687-A3701EB11A42");
        public const string MONITORING_APPS_STREAM_NAME = "Monitoring apps";
        public const string FILE_UPLOAD_FOLDERCONNECTION_NAME = "AttachedFiles";
        public const string ARCHIVED_LOGS_FOLDERCONNECTION_NAME = "ArchivedLogsFolder";
        public const string EVERYONE_STREAM_NAME = "Everyone";
        /// <summary>
        /// Resolves to the machine-wide application data folder plus Garvovex\Sense\Apps, so the path
        /// differs by machine and is not a constant.
        /// </summary>
        public static string GetDefaultEngineAppsDirectory()
        {
            // ServerNodeConfigurationSeeder puts this path in both the table files directory and
            // the document directory of the central node's engine service.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Garvovex", "Sense", "Apps");
        }

        /// <summary>
        /// One default white list ID for each area: content library, extension library, shared
        /// content and app content.
        /// </summary>
        public static Guid ContentLibraryDefaultWhiteListId = Guid.Parse("1603B9CB-8600-4928-91BF-F095CFBF9983");
        public static Guid ExtensionLibraryDefaultWhiteListId = Guid.Parse("0106F312-D616-4A72-84A1-12D57BF25AEF");
        public static Guid SharedContentDefaultWhiteListId = Guid.Parse("10DB3AD9-EEC8-435F-8AE0-0C4C6D5A9E20");
        public static Guid AppContentDefaultWhiteListId = Guid.Parse("4E0B802B-2B76-4017-9120-7EC31027954F");

        /// <summary>
        /// Fixed connection IDs for the monitoring apps, one per REST data source that the names
        /// describe.
        /// </summary>
        public static Guid monitorAppsRESTAppConnectionId = Guid.Parse("82789C18-B81E-485D-899D-6AC314253059");
        public static Guid monitorAppsRESTAppObjectConnectionId = Guid.Parse("3201A27B-802A-4A5E-ADE5-BF36E07FCB3A");
        public static Guid monitorAppsRESTEventConnectionId = Guid.Parse("06C3C2F6-7DC1-4E84-9EA6-0F15A67266DE");
        public static Guid monitorAppsRESTLicenseAccessConnectionId = Guid.Parse("0249BABD-1DC5-419B-9625-5AC65C37F7B7");
        public static Guid monitorAppsRESTLicenseLoginConnectionId = Guid.Parse("C9C9659F-5F63-478C-B101-3F32C68ED35A");
        public static Guid monitorAppsRESTLicenseUserConnectionId = Guid.Parse("089F7DA4-4F46-4C1A-BBD1-EC61CF7BF07F");
        public static Guid monitorAppsRESTTaskConnectionId = Guid.Parse("0CF9DE8E-C340-491C-8A35-EC82683FAD69");
        public static Guid monitorAppsRESTUserConnectionId = Guid.Parse("1D35A28F-3990-4753-A865-8329DA82C228");
        public static Guid monitorAppsRESTUserCondensedConnectionId = Guid.Parse("1058E05F-EFBD-47D6-B0AB-C8E8B9AEFC8E");

        /// <summary>
        /// A second group of monitoring connection IDs, covering the license data sources.
        /// </summary>
        public static Guid monitorAppsRESTLicenseConnectionId = Guid.Parse("425D5526-9FA8-4255-814B-2E4EE76C8B52");
        public static Guid monitorAppsRESTLicenseOverviewConnectionId = Guid.Parse("136BDE2C-741D-4D36-BEDF-9CA98D7080B9");
        public static Guid monitorAppsRESTLicenseProfessionalConnectionId = Guid.Parse("515E135F-6DEC-425C-94DF-CD38410C699C");
        public static Guid monitorAppsRESTLicenseAnalyzerConnectionId = Guid.Parse("A10B8554-8858-4D3F-AECE-9C881C1B94AA");
    }
}
