/*
 * Makes sure a service cluster record exists in the repository at startup and that its
 * shared-persistence folders exist on disk. Initialize keeps the first stored cluster unless a
 * force-create marker file is present. Otherwise it builds the cluster from an install XML file
 * when one exists, or from defaults, then fills in and creates the folders. Finally it adds or
 * updates the record inside a transaction run through _securityWorkScope.WorkDisabled. After that,
 * the marker and install files are renamed to .bkp so the next start neither rebuilds nor rereads
 * them. _rootFolder is shared state: AddDefaults writes it and GeneratePathFromRoot reads it, so
 * it is only meaningful after AddDefaults has set it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Cluster
{
    public class ServiceClusterSetup : IServiceClusterSetup
    {
        private readonly IQSLogManager _logManager;
        private readonly ISystemFolderInformation _systemFolderInformation;
        private readonly ISecurityWorkScope _securityWorkScope;
        private readonly IFileSystem _fileSystem;
        private readonly IQSLog _log;
        private readonly string _forceCreateFilePath;
        private readonly string _defaultRootPath;

        /// <summary>
        /// Stays empty until AddDefaults assigns it. While empty, GeneratePathFromRoot yields an
        /// empty string.
        /// </summary>
        private string _rootFolder = string.Empty;

        public ServiceClusterSetup(IQSLogManager logManager, ISystemFolderInformation systemFolderInformation, ISecurityWorkScope securityWorkScope, IFileSystem fileSystem)
        {
            _logManager = logManager;
            _systemFolderInformation = systemFolderInformation;
            _securityWorkScope = securityWorkScope;
            _fileSystem = fileSystem;
            _log = _logManager.GetLogger(Facility.Repository, GetType());
            // Only the presence of this file matters, never its contents. It resolves to <system
            // root>\Installation\.forcecreateservicecluster.
            _forceCreateFilePath = Path.Combine(Path.Combine(systemFolderInformation.GetSystemRootFolder(), "Installation"), ".forcecreateservicecluster");
            // Used as the RootFolder of a default cluster, so its subfolders become, for example,
            // <system root>\SharedPersistence\Apps.
            _defaultRootPath = Path.Combine(_systemFolderInformation.GetSystemRootFolder(), "SharedPersistence");
        }

        public void Initialize()
        {
            ServiceCluster serviceCluster;
            // Set to true only when a stored cluster exists and the force-create marker is
            // present. It decides between Update and Add below.
            var update = false;
            try
            {
                // If there is a serviceCluster already, use that
                // If not, we will create one depending if a manifest file
                // is present or not
                if (TryGetServiceCluster(out serviceCluster))
                {
                    // Without the marker, the stored cluster is used as is: no folders are created
                    // and no files are renamed.
                    if (!ForceCreate)
                    {
                        _log.Info(string.Format(CultureInfo.InvariantCulture, "ServiceCluster with name {0} initialized", serviceCluster.Name));
                        return;
                    }

                    update = true;
                    _log.Info(string.Format(CultureInfo.InvariantCulture, "Force recreate of ServiceCluster with name: {0} detected", serviceCluster.Name));
                }

                _log.Info("Initializing ServiceCluster");
                var serviceClusterInstallFile = new ServiceClusterInstallFile(_logManager, _systemFolderInformation);
                // On a forced rebuild the stored cluster is passed in, so values from the file or
                // the defaults overwrite its fields instead of starting from a freshly initialised
                // cluster.
                serviceCluster = serviceClusterInstallFile.Exists
                    ? serviceClusterInstallFile.CreateServiceCluster(serviceCluster)
                    : CreateDefaultServiceCluster(serviceCluster);

                // CreateServiceCluster returns null when the file is missing or any read or parse
                // error occurs, which ends initialisation here.
                if (serviceCluster == null)
                {
                    _log.Error(string.Format(CultureInfo.InvariantCulture, "Unable to initialize ServiceCluster"));
                    throw new NullReferenceException("ServiceCluster is null. Unable to initialize.");
                }

                // Runs before the transaction, so a missing folder setting or a failed directory
                // creation throws and nothing is stored.
                serviceCluster = AddDefaults(serviceCluster);

                _securityWorkScope.WorkDisabled<IModelRepository<ServiceCluster>, ITransactionUtility>(
                    (serviceClusterRepository, transactionUtility) =>
                    {
                        transactionUtility.RunInTransaction(() =>
                        {
                            if (update)
                            {
                                serviceClusterRepository.Update(serviceCluster);
                                return;
                            }
                            // Identify is called only for a new cluster. The update path keeps the
                            // stored cluster's identity.
                            serviceCluster.Identify();
                            serviceClusterRepository.Add(serviceCluster);
                        });
                    });

                _log.Info(string.Format(CultureInfo.InvariantCulture, "ServiceCluster with name: {0} initialized", serviceCluster.Name));

                // The marker is renamed only after a successful save; if the save throws, the next
                // start still forces a rebuild.
                if (ForceCreate)
                {
                    FileBackup(_forceCreateFilePath);
                }
                // Passing Exists as fileShouldExist means a missing install file is skipped
                // silently, but one that vanished after being read logs a warning.
                FileBackup(serviceClusterInstallFile.FilePath, serviceClusterInstallFile.Exists);
            }
            catch (Exception e)
            {
                _log.Error(string.Format(CultureInfo.InvariantCulture, "Initilization of ServiceCluster failed with exception message: {0}", e.Message));
                // A bare rethrow keeps the original stack trace. The message is only logged, not
                // wrapped.
                throw;
            }
        }

        private bool DefaultRootPathExists => _fileSystem.FileExists(_defaultRootPath);

        /// <summary>
        /// Checked against the file system on every read, so the two reads in Initialize can differ
        /// if the marker changes in between.
        /// </summary>
        private bool ForceCreate => _fileSystem.FileExists(_forceCreateFilePath);

        /// <summary>
        /// Tries to get the serviceCluster (the first one).
        /// </summary>
        /// <param name="serviceCluster">cluster result</param>
        /// <returns>Successful or not</returns>
        private bool TryGetServiceCluster(out ServiceCluster serviceCluster)
        {
            // Any exception from the repository read or from GetCopy is swallowed and reported as
            // false. Initialize then creates a new cluster instead of stopping.
            try
            {
                serviceCluster = _securityWorkScope.WorkDisabled<IModelRepository<ServiceCluster>, ServiceCluster>(
                    serviceClusterRepository => serviceClusterRepository.GetAll().FirstOrDefault().GetCopy());
            }
            catch (Exception)
            {
                serviceCluster = null;
            }
            return (serviceCluster != null);
        }

        /// <summary>
        /// Create the default serviceCluster
        /// </summary>
        /// <param name="existingServiceCluster">a service cluster already present</param>
        /// <returns>the serviceCluster</returns>
        private ServiceCluster CreateDefaultServiceCluster(ServiceCluster existingServiceCluster = null)
        {
            ServiceCluster serviceCluster;
            // A passed-in cluster keeps all its other settings. Only the name, persistence mode
            // and root folder are overwritten.
            if (existingServiceCluster != null)
            {
                serviceCluster = existingServiceCluster;
            }
            else
            {
                serviceCluster = new ServiceCluster();
                serviceCluster.Init();
            }

            serviceCluster.Name = "Garvovex Default Service Cluster";
            serviceCluster.Settings.PersistenceMode = PersistenceModeEnum.SHARED_PERSISTENCE;
            serviceCluster.Settings.SharedPersistenceProperties.RootFolder = _defaultRootPath;

            _log.Info(string.Format(CultureInfo.InvariantCulture, "Created default ServiceCluster with name: {0} with RootFolder: {1}", serviceCluster.Name, serviceCluster.Settings.SharedPersistenceProperties.RootFolder));

            return serviceCluster;
        }

        /// <summary>
        /// Validates the folder settings, fills any blank subfolder from the root, creates every
        /// folder, and stores the normalised paths back on the cluster. A blank RootFolder is
        /// accepted only if AppFolder, ArchivedLogsRootFolder and StaticContentRootFolder are all
        /// set. Otherwise it throws, naming the first missing one in that order.
        /// </summary>
        private ServiceCluster AddDefaults(ServiceCluster serviceCluster)
        {
            // This is making sure that we have the minimium set of paths defined
            if (String.IsNullOrWhiteSpace(serviceCluster.Settings.SharedPersistenceProperties.RootFolder))
            {
                if (String.IsNullOrWhiteSpace(serviceCluster.Settings.SharedPersistenceProperties.AppFolder))
                {
                    throw new ArgumentException("RootFolder and AppFolder is not defined at startup. Unable to create ServiceCluster for SharedPersistence");
                }
                if (String.IsNullOrWhiteSpace(serviceCluster.Settings.SharedPersistenceProperties.ArchivedLogsRootFolder))
                {
                    throw new ArgumentException("RootFolder and ArchivedLogFolder is not defined at startup. Unable to create ServiceCluster for SharedPersistence");
                }
                if (String.IsNullOrWhiteSpace(serviceCluster.Settings.SharedPersistenceProperties.StaticContentRootFolder))
                {
                    throw new ArgumentException("RootFolder and StaticContentRootFolder is not defined at startup. Unable to create ServiceCluster for SharedPersistence");
                }
            }

            // RootFolder may be blank here when all three subfolders are set. It is then left
            // blank and only the subfolders are created.
            serviceCluster.Settings.SharedPersistenceProperties.RootFolder = string.IsNullOrWhiteSpace(serviceCluster.Settings.SharedPersistenceProperties.RootFolder)
                ? serviceCluster.Settings.SharedPersistenceProperties.RootFolder
                : CreatedDirectory(serviceCluster.Settings.SharedPersistenceProperties.RootFolder);
            // Must be assigned before the GeneratePathFromRoot calls below. It holds the full path
            // from CreatedDirectory, for example "C:\Data\" becomes "C:\Data", so Apps resolves to
            // "C:\Data\Apps".
            _rootFolder = serviceCluster.Settings.SharedPersistenceProperties.RootFolder;

            // When the root is blank, the validation above guarantees an explicit AppFolder. So
            // the empty result of GeneratePathFromRoot is never passed to CreatedDirectory.
            serviceCluster.Settings.SharedPersistenceProperties.AppFolder =
                CreatedDirectory(string.IsNullOrWhiteSpace(serviceCluster.Settings.SharedPersistenceProperties.AppFolder)
                    ? GeneratePathFromRoot("Apps")
                    : serviceCluster.Settings.SharedPersistenceProperties.AppFolder);

            serviceCluster.Settings.SharedPersistenceProperties.ArchivedLogsRootFolder =
                CreatedDirectory(string.IsNullOrWhiteSpace(serviceCluster.Settings.SharedPersistenceProperties.ArchivedLogsRootFolder)
                    ? GeneratePathFromRoot("ArchivedLogs")
                    : serviceCluster.Settings.SharedPersistenceProperties.ArchivedLogsRootFolder);

            serviceCluster.Settings.SharedPersistenceProperties.StaticContentRootFolder =
                CreatedDirectory(string.IsNullOrWhiteSpace(serviceCluster.Settings.SharedPersistenceProperties.StaticContentRootFolder)
                    ? GeneratePathFromRoot("StaticContent")
                    : serviceCluster.Settings.SharedPersistenceProperties.StaticContentRootFolder);

            // Zero or negative timeouts are replaced by the value a newly constructed properties
            // object carries.
            if (serviceCluster.Settings.SharedPersistenceProperties.FailoverTimeout < 1)
            {
                serviceCluster.Settings.SharedPersistenceProperties.FailoverTimeout = new ServiceClusterSettingsSharedPersistenceProperties().FailoverTimeout;
            }

            return serviceCluster;
        }

        /// <summary>
        /// Applies the same validation and folder creation as AddDefaults, but derives subfolders
        /// from the cluster's own RootFolder instead of _rootFolder, and leaves _rootFolder
        /// untouched.
        /// </summary>
        public ServiceCluster AddNonRootPaths(ServiceCluster serviceCluster)
        {
            var rootFolder = serviceCluster.Settings.SharedPersistenceProperties.RootFolder;
            if (String.IsNullOrWhiteSpace(rootFolder))
            {
                if (String.IsNullOrWhiteSpace(serviceCluster.Settings.SharedPersistenceProperties.AppFolder))
                {
                    throw new ArgumentException("RootFolder and AppFolder is not defined at startup. Unable to create ServiceCluster for SharedPersistence");
                }
                if (String.IsNullOrWhiteSpace(serviceCluster.Settings.SharedPersistenceProperties.ArchivedLogsRootFolder))
                {
                    throw new ArgumentException("RootFolder and ArchivedLogFolder is not defined at startup. Unable to create ServiceCluster for SharedPersistence");
                }
                if (String.IsNullOrWhiteSpace(serviceCluster.Settings.SharedPersistenceProperties.StaticContentRootFolder))
                {
                    throw new ArgumentException("RootFolder and StaticContentRootFolder is not defined at startup. Unable to create ServiceCluster for SharedPersistence");
                }
            }

            // The local rootFolder keeps the raw value. Subfolders are joined to it before
            // CreatedDirectory normalises each one.
            serviceCluster.Settings.SharedPersistenceProperties.RootFolder = String.IsNullOrWhiteSpace(rootFolder) ? rootFolder : CreatedDirectory(rootFolder);

            serviceCluster.Settings.SharedPersistenceProperties.AppFolder =
                CreatedDirectory(string.IsNullOrWhiteSpace(serviceCluster.Settings.SharedPersistenceProperties.AppFolder)
                    ? GeneratePathFromProvidedRoot("Apps", rootFolder)
                    : serviceCluster.Settings.SharedPersistenceProperties.AppFolder);

            serviceCluster.Settings.SharedPersistenceProperties.ArchivedLogsRootFolder =
                CreatedDirectory(string.IsNullOrWhiteSpace(serviceCluster.Settings.SharedPersistenceProperties.ArchivedLogsRootFolder)
                    ? GeneratePathFromProvidedRoot("ArchivedLogs", rootFolder)
                    : serviceCluster.Settings.SharedPersistenceProperties.ArchivedLogsRootFolder);

            serviceCluster.Settings.SharedPersistenceProperties.StaticContentRootFolder =
                CreatedDirectory(string.IsNullOrWhiteSpace(serviceCluster.Settings.SharedPersistenceProperties.StaticContentRootFolder)
                    ? GeneratePathFromProvidedRoot("StaticContent", rootFolder)
                    : serviceCluster.Settings.SharedPersistenceProperties.StaticContentRootFolder);

            if (serviceCluster.Settings.SharedPersistenceProperties.FailoverTimeout < 1)
            {
                serviceCluster.Settings.SharedPersistenceProperties.FailoverTimeout = new ServiceClusterSettingsSharedPersistenceProperties().FailoverTimeout;
            }

            return serviceCluster;
        }

        /// <summary>
        /// <para>
        /// On two conditions where the path is <c>null</c> or empty, an empty string is returned.
        /// Otherwise the path is generated from joining the appended to the root.
        /// </para>
        /// </summary>
        /// <param name="append">the other part of the combined path</param>
        /// <returns>either the empty string or the combined path, <seealso cref="Path.Combine(string,string)"/></returns>
        private string GeneratePathFromRoot(string append)
        {
            // The empty result only occurs when the root is blank, a case in which the callers'
            // validation already requires explicit subfolders.
            return !string.IsNullOrWhiteSpace(_rootFolder) ? Path.Combine(_rootFolder, append) : string.Empty;
        }

        private string GeneratePathFromProvidedRoot(string append, string rootFolder)
        {
            return !string.IsNullOrWhiteSpace(rootFolder) ? Path.Combine(rootFolder, append) : string.Empty;
        }

        /// <summary>
        /// Resolves the path to a full path, trims trailing backslashes, creates the directory (an
        /// existing one is kept), and then checks that it can be listed. A relative path is
        /// resolved against the process's current directory.
        /// </summary>
        private string CreatedDirectory(string path)
        {
            string result;
            try
            {
                result = Path.GetFullPath(path).TrimEnd('\\');
            }
            catch (Exception e)
            {
                _log.Error(string.Format(CultureInfo.InvariantCulture, "Directory {0} is invalid", path));
                // An unparseable path is reported as an ArgumentException wrapping the original
                // error.
                throw new ArgumentException("Invalid path detected", "path", e);
            }
            try
            {
                Directory.CreateDirectory(result);
            }
            catch (Exception e)
            {
                // Creation failures are rethrown as a general Exception that names the resolved
                // path.
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Failed trying to create path: {0}", result), e);
            }
            ValidatePath(result);
            return result;
        }

        /// <summary>
        /// Renames a processed file to a .bkp name in the same folder, replacing any older backup.
        /// For example, InitialServiceCluster.xml becomes InitialServiceCluster.bkp. Failures only
        /// log a warning, so a successful initialisation is never undone by a failed rename.
        /// </summary>
        private void FileBackup(string path, bool fileShouldExist = true)
        {
            var fileToRename = new FileInfo(path);
            if (!fileToRename.Exists)
            {
                if (fileShouldExist)
                {
                    _log.Warn(string.Format(CultureInfo.InvariantCulture, "Unable change extension to {0} for file: {1}. File does not exist", "bkp", path));
                }
                return;
            }

            try
            {
                var sourcePath = string.Empty;
                var deleteFile = false;
                // A leading dot is stripped first because Path.ChangeExtension would treat the
                // whole name as the extension. ".forcecreateservicecluster" would become just
                // ".bkp". With the dot stripped, it becomes "forcecreateservicecluster.bkp".
                if (fileToRename.Name.StartsWith(".", StringComparison.OrdinalIgnoreCase) || string.IsNullOrWhiteSpace(fileToRename.Extension))
                {
                    // we have a file name without extension, .forcecreateservicecluster is a sample file

                    //remove the starting . (dot), it's not a extension but a part of the file name
                    var directory = fileToRename.DirectoryName;
                    // Without a usable directory there is nowhere to place the backup, so the file
                    // is deleted to make sure the marker does not trigger another rebuild.
                    if (string.IsNullOrWhiteSpace(directory) || !Directory.Exists(directory))
                    {
                        // we haven't found the directory, we must delete the file so it won't persist between 
                        // service restarts
                        deleteFile = true;
                    }
                    else
                    {
                        var fileName = fileToRename.Name.TrimStart('.');
                        sourcePath = Path.Combine(directory, fileName);
                    }
                }
                else
                {
                    sourcePath = path;
                }

                if (deleteFile)
                {
                    fileToRename.Delete();
                    return;
                }

                sourcePath = Path.ChangeExtension(sourcePath, "bkp");
                // The old backup is deleted first because MoveTo fails when the target file
                // exists.
                if (File.Exists(sourcePath))
                {
                    File.Delete(sourcePath);
                }

                fileToRename.MoveTo(sourcePath);
            }
            catch (Exception ex)
            {
                _log.Warn(string.Format(CultureInfo.InvariantCulture, "Unable to change extension to {0} for file: {1}", "bkp", path), ex);
            }
        }

        /// <summary>
        /// Throws ArgumentException unless the path is non-blank, exists as a directory, and its
        /// entries can be enumerated.
        /// </summary>
        private void ValidatePath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentNullException("path", "Path is null or whitespace");
            }

            var directoryInfo = new DirectoryInfo(path);

            // CreateDirectory has just run, so a missing directory here means it was not created
            // or cannot be seen.
            if (!directoryInfo.Exists)
            {
                _log.Error(string.Format(CultureInfo.InvariantCulture, "Directory {0} does not exist or cannot be accessed", path));
                throw new ArgumentException("Invalid path detected", "path");
            }

            try
            {
                // this will throw if we don't have access to the path (Mono reads no ACLs, so the folder is listed)
                // we have the full path here, so we should have enough access privileges
                directoryInfo.GetFileSystemInfos();
            }
            catch (Exception e)
            {
                _log.Error(string.Format(CultureInfo.InvariantCulture, "Path {0} cannot be accessed with exception message: {1}", path, e.Message));
                throw new ArgumentException("Invalid path detected", "path", e);
            }
        }

        /// <summary>
        /// Reads &lt;system root&gt;\Installation\InitialServiceCluster.xml and copies the
        /// recognised element values onto a service cluster.
        /// </summary>
        private sealed class ServiceClusterInstallFile
        {
            private readonly IQSLog _log;
            /// <summary>
            /// Target that TryParseElement writes to. It is replaced at the start of each
            /// CreateServiceCluster call.
            /// </summary>
            private ServiceCluster _serviceCluster;

            public ServiceClusterInstallFile(IQSLogManager logManager, ISystemFolderInformation systemFolderInformation)
            {
                FilePath = Path.Combine(Path.Combine(systemFolderInformation.GetSystemRootFolder(), "Installation"), "InitialServiceCluster.xml");
                _log = logManager.GetLogger(Facility.Repository, GetType());
            }

            public bool Exists => File.Exists(FilePath);

            public string FilePath { get; }

            public ServiceCluster CreateServiceCluster(ServiceCluster serviceCluster = null)
            {
                if (!Exists)
                {
                    _log.Error(string.Format(CultureInfo.InvariantCulture, "File: {0} does not exist", FilePath));
                    return null;
                }

                // With a stored cluster passed in, elements present in the file override its
                // values and absent elements leave the stored values in place.
                if (serviceCluster != null)
                {
                    _serviceCluster = serviceCluster;
                }
                else
                {
                    _serviceCluster = new ServiceCluster();
                    _serviceCluster.Init();
                }

                try
                {
                    using (var xmlReader = XmlReader.Create(FilePath))
                    {
                        // Non-element nodes are skipped one Read at a time. Each element goes to
                        // TryParseElement, which always advances the reader, so the loop reaches
                        // EOF. The root element falls into the default case, whose Read steps into
                        // its children. So in
                        // <ServiceCluster><DatabasePort>5432</DatabasePort></ServiceCluster> the
                        // port is still found and set to 5432.
                        while (!xmlReader.EOF)
                        {
                            if (xmlReader.NodeType != XmlNodeType.Element)
                            {
                                xmlReader.Read();
                                continue;
                            }

                            // TryParseElement never returns false. Failures arrive as exceptions
                            // and are caught below.
                            if (!TryParseElement(xmlReader))
                            {
                                throw new XmlException(string.Format(CultureInfo.InvariantCulture, "Failed to parse {0} in CreateServiceCluster", FilePath));
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any error, including a bad number or enum value, is logged with its
                    // exception type name and turned into a null result. Values already parsed
                    // stay written on the cluster that was passed in.
                    var exception = e.GetType().Name;
                    var facMessageBuilder = string.Format(CultureInfo.InvariantCulture, "{0} encountered while reading file: {1}", exception, FilePath);
                    _log.Error(facMessageBuilder, e);
                    return null;
                }

                return _serviceCluster;
            }

            /// <summary>
            /// Tries to parse a given XmlReader and sets the values to the local <see cref="ServiceCluster"/> object.
            /// </summary>
            /// <param name="xmlReader">An xml reader positional at the element to parse.</param>
            /// <returns>True if successful, otherwise false.</returns>
            private bool TryParseElement(XmlReader xmlReader)
            {
                // Name is the qualified name, and the switch compares it exactly and
                // case-sensitively, so a prefixed or differently cased element falls to the
                // default case.
                var localName = xmlReader.Name;
                switch (localName)
                {
                    case "ServiceClusterName":
                        // ReadInnerXml moves the reader past the element, so the outer loop
                        // continues from the next node.
                        _serviceCluster.Name = xmlReader.ReadInnerXml();
                        break;
                    case "DatabaseHost":
                        _serviceCluster.Settings.SharedPersistenceProperties.DatabaseHost = xmlReader.ReadInnerXml();
                        break;
                    case "DatabaseUsername":
                        _serviceCluster.Settings.DatabaseCredentials.UserName = xmlReader.ReadInnerXml();
                        break;
                    case "DatabasePassword":
                        _serviceCluster.Settings.DatabaseCredentials.Password = xmlReader.ReadInnerXml();
                        break;
                    case "DatabasePort":
                        var portString = xmlReader.ReadInnerXml();
                        int portValue;
                        // Non-integer text, such as "abc" or an empty element, throws and fails
                        // the whole file read.
                        if (!int.TryParse(portString, out portValue))
                        {
                            throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture, "Unable to parse {0} {1}", "DatabasePort", portString));
                        }
                        _serviceCluster.Settings.SharedPersistenceProperties.DatabasePort = portValue;
                        break;
                    case "SSLPort":
                        portString = xmlReader.ReadInnerXml();
                        int sslPortValue;
                        if (!int.TryParse(portString, out sslPortValue))
                        {
                            throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture, "Unable to parse {0} {1}", "SSLPort", portString));
                        }
                        _serviceCluster.Settings.SharedPersistenceProperties.SSLPort = sslPortValue;
                        break;
                    case "RootFolder":
                        _serviceCluster.Settings.SharedPersistenceProperties.RootFolder = xmlReader.ReadInnerXml();
                        break;
                    case "AppFolder":
                        _serviceCluster.Settings.SharedPersistenceProperties.AppFolder = xmlReader.ReadInnerXml();
                        break;
                    case "StaticContentRootFolder":
                        _serviceCluster.Settings.SharedPersistenceProperties.StaticContentRootFolder = xmlReader.ReadInnerXml();
                        break;
                    case "ArchivedLogsRootFolder":
                        _serviceCluster.Settings.SharedPersistenceProperties.ArchivedLogsRootFolder = xmlReader.ReadInnerXml();
                        break;
                    case "EnginePersistenceMode":
                        var persistenceModeString = xmlReader.ReadInnerXml();
                        PersistenceModeEnum persistenceModeEnum;
                        // Enum.TryParse in this overload is case-sensitive and also accepts
                        // numeric text.
                        if (!Enum.TryParse(persistenceModeString, out persistenceModeEnum))
                        {
                            throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture, "Unable to parse {0} {1}", "EnginePersistenceMode", persistenceModeString));
                        }
                        _serviceCluster.Settings.PersistenceMode = persistenceModeEnum;
                        break;
                    default:
                        _log.Debug(string.Format(CultureInfo.InvariantCulture, "Unknown element {0} not read", localName));
                        // Read steps into the unknown element's children instead of skipping them,
                        // so known elements nested inside it are still parsed.
                        xmlReader.Read();
                        break;
                }

                return true;
            }
        }
    }
}
