/*
 * Shared string keys, default folder names and installation file names used for service cluster
 * setup.
 */
namespace Repository.Core.Cluster
{
    public static class ServiceClusterConstants
    {
        public const string DEFAULT_CLUSTERNAME = "Garvovex Default Service Cluster";
        /// <summary>
        /// The constants from here down to DB_PASSWORD hold setting names, not the settings'
        /// values.
        /// </summary>
        public const string DB_HOST = "DatabaseHost";
        public const string DB_PORT = "DatabasePort";
        public const string SSL_PORT = "SSLPort";
        public const string APP_FOLDER = "AppFolder";
        public const string STATIC_CONTENT_ROOT_FOLDER = "StaticContentRootFolder";
        public const string ARCHIVED_LOGS_ROOT_FOLDER = "ArchivedLogsRootFolder";
        public const string SERVICE_CLUSTER_NAME = "ServiceClusterName";
        public const string ENGINE_PERSISTENCE_MODE = "EnginePersistenceMode";
        public const string DB_USER_NAME = "DatabaseUsername";
        public const string DB_PASSWORD = "DatabasePassword";

        public const string ROOT_FOLDER = "RootFolder";
        /// <summary>
        /// Default subfolder names for the app, static content and archived log folders.
        /// </summary>
        public const string APP_FOLDER_DEFAULT_NAME = "Apps";
        public const string STATIC_CONTENT_FOLDER_DEFAULT_NAME = "StaticContent";
        public const string ARCHIVED_LOGS_FOLDER_DEFAULT_NAME = "ArchivedLogs";
        public const string INSTALLATION_FOLDER_NAME = "Installation";
        public const string INSTALLATION_FILE_NAME = "InitialServiceCluster";
        public const string INSTALLATION_FILE_EXTENSION = "xml";
        /// <summary>
        /// Built from the parts below: "InitialServiceCluster" + "." + "xml" gives
        /// "InitialServiceCluster.xml". A const may use constants declared later in the class.
        /// </summary>
        public const string INSTALLATION_FILE_FULL_NAME = INSTALLATION_FILE_NAME + DOT + INSTALLATION_FILE_EXTENSION;
        /// <summary>
        /// Uses the same base name with the backup extension: "InitialServiceCluster.bkp".
        /// </summary>
        public const string INSTALLATION_FILE_BKP_NAME = INSTALLATION_FILE_NAME + DOT + BACKUP_EXTENSION;

        public const string SHARED_PERSISTENCE_DEFAULT_FOLDER_NAME = "SharedPersistence";
        /// <summary>
        /// The leading dot is part of the literal; this name is not joined with DOT.
        /// </summary>
        public const string FORCE_CREATE_SERVICE_CLUSTER_FILE_NAME = ".forcecreateservicecluster";

        public const string BACKUP_EXTENSION = "bkp";
        public const string DOT = ".";
    }
}
