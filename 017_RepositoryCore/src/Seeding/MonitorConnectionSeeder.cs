/*
 * Makes sure the REST data connections used by the monitor apps exist, optionally filling in their
 * username and password from a one-time encrypted file in the installation folder, and removes the
 * connections listed as retired. Seed runs under elevated privileges. It first reads and deletes
 * the credentials file, then adds each predefined connection whose ID is not yet stored, then
 * deletes each retired ID that is still present. Connections that already exist are left
 * untouched, so credentials from the file reach only newly added connections. Seed returns true
 * when anything was added or deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Garvovex.Sense.IO;
using Repository.Core.Security;
using Repository.Core.Seeding.Support;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
  internal class MonitorConnectionSeeder : ISeeder
  {
    /// <summary>
    /// This file is read from the Installation folder under the system root and deleted once read,
    /// so its contents are applied on one run only.
    /// </summary>
    private const string                                     MONITOR_CONNECTION_FILE_NAME = ".monitorconnection";
    private const string                                     INSTALLATION_FOLDER_NAME     = "Installation";
    /// <summary>
    /// Written into each connection's Type, and it matches the provider named inside each
    /// connection string.
    /// </summary>
    private const string REST_CONNECTOR_TYPE = "QvRestConnector.exe";
    private readonly IPrivileges                             _privileges;
    private readonly ISystemFolderInformation                _systemFolderInformation;
    private readonly ICreationHelper                         _creationHelper;
    private readonly IModelRepository<DataConnection>        _dataConnectionRepository;

    /// <summary>
    /// The property is expression-bodied, so every access builds fresh DataConnection objects, and
    /// setting Username and Password on the items during Seed does not change what later accesses
    /// return. Each entry uses one seed ID for both ID and EngineObjectId (the latter as its string
    /// form). The entries differ mainly in name and request path, and the rest of the connection
    /// string is repeated.
    /// </summary>
    public static List<DataConnection> MONITOR_DATA_CONNECTIONS => new List<DataConnection>
    {
      new DataConnection
      {
        // ID is the value Seed looks up to decide whether this connection already exists.
        ID               = SeedConstants.monitorAppsRESTAppConnectionId,
        EngineObjectId   = SeedConstants.monitorAppsRESTAppConnectionId.ToString(),
        Type             = REST_CONNECTOR_TYPE,
        Name             = "monitor_apps_REST_app",
        Connectionstring = "CUSTOM CONNECT TO \"provider=QvRestConnector.exe;url=https://localhost/qrs/app/full;timeout=900;method=GET;autoDetectResponseType=true;keyGenerationStrategy=0;authSchema=ntlm;skipServerCertificateValidation=true;useCertificate=No;certificateStoreLocation=LocalMachine;certificateStoreName=My;trustedLocations=qrs-proxy%2https://localhost:4244;queryParameters=xrfkey%20000000000000000;addMissingQueryParametersToFinalRequest=false;queryHeaders=X-Garvovex-XrfKey%20000000000000000%1User-Agent%2Windows;PaginationType=None;\""
      },
      new DataConnection
      {
        ID               = SeedConstants.monitorAppsRESTAppObjectConnectionId,
        EngineObjectId   = SeedConstants.monitorAppsRESTAppObjectConnectionId.ToString(),
        Type             = REST_CONNECTOR_TYPE,
        Name             = "monitor_apps_REST_appobject",
        Connectionstring = "CUSTOM CONNECT TO \"provider=QvRestConnector.exe;url=https://localhost/qrs/app/object/full;timeout=900;method=GET;autoDetectResponseType=true;keyGenerationStrategy=0;authSchema=ntlm;skipServerCertificateValidation=true;useCertificate=No;certificateStoreLocation=LocalMachine;certificateStoreName=My;trustedLocations=qrs-proxy%2https://localhost:4244;queryParameters=xrfkey%20000000000000000;addMissingQueryParametersToFinalRequest=false;queryHeaders=X-Garvovex-XrfKey%20000000000000000%1User-Agent%2Windows;PaginationType=None;\""
      },
      new DataConnection
      {
        ID               = SeedConstants.monitorAppsRESTEventConnectionId,
        EngineObjectId   = SeedConstants.monitorAppsRESTEventConnectionId.ToString(),
        Type             = REST_CONNECTOR_TYPE,
        Name             = "monitor_apps_REST_event",
        Connectionstring = "CUSTOM CONNECT TO \"provider=QvRestConnector.exe;url=https://localhost/qrs/event/full;timeout=900;method=GET;autoDetectResponseType=true;keyGenerationStrategy=0;authSchema=ntlm;skipServerCertificateValidation=true;useCertificate=No;certificateStoreLocation=LocalMachine;certificateStoreName=My;trustedLocations=qrs-proxy%2https://localhost:4244;queryParameters=xrfkey%20000000000000000;addMissingQueryParametersToFinalRequest=false;queryHeaders=X-Garvovex-XrfKey%20000000000000000%1User-Agent%2Windows;PaginationType=None;\""
      },
      new DataConnection
      {
        ID               = SeedConstants.monitorAppsRESTLicenseLoginConnectionId,
        EngineObjectId   = SeedConstants.monitorAppsRESTLicenseLoginConnectionId.ToString(),
        Type             = REST_CONNECTOR_TYPE,
        Name             = "monitor_apps_REST_license_login",
        Connectionstring = "CUSTOM CONNECT TO \"provider=QvRestConnector.exe;url=https://localhost/qrs/license/loginaccesstype/full;timeout=900;method=GET;autoDetectResponseType=true;keyGenerationStrategy=0;authSchema=ntlm;skipServerCertificateValidation=true;useCertificate=No;certificateStoreLocation=LocalMachine;certificateStoreName=My;trustedLocations=qrs-proxy%2https://localhost:4244;queryParameters=xrfkey%20000000000000000;addMissingQueryParametersToFinalRequest=false;queryHeaders=X-Garvovex-XrfKey%20000000000000000%1User-Agent%2Windows;PaginationType=None;\""
      },
      new DataConnection
      {
        ID               = SeedConstants.monitorAppsRESTLicenseUserConnectionId,
        EngineObjectId   = SeedConstants.monitorAppsRESTLicenseUserConnectionId.ToString(),
        Type             = REST_CONNECTOR_TYPE,
        Name             = "monitor_apps_REST_license_user",
        Connectionstring = "CUSTOM CONNECT TO \"provider=QvRestConnector.exe;url=https://localhost/qrs/license/useraccesstype/full;timeout=900;method=GET;autoDetectResponseType=true;keyGenerationStrategy=0;authSchema=ntlm;skipServerCertificateValidation=true;useCertificate=No;certificateStoreLocation=LocalMachine;certificateStoreName=My;trustedLocations=qrs-proxy%2https://localhost:4244;queryParameters=xrfkey%20000000000000000;addMissingQueryParametersToFinalRequest=false;queryHeaders=X-Garvovex-XrfKey%20000000000000000%1User-Agent%2Windows;PaginationType=None;\""
      },
      new DataConnection
      {
        ID               = SeedConstants.monitorAppsRESTTaskConnectionId,
        EngineObjectId   = SeedConstants.monitorAppsRESTTaskConnectionId.ToString(),
        Type             = REST_CONNECTOR_TYPE,
        Name             = "monitor_apps_REST_task",
        Connectionstring = "CUSTOM CONNECT TO \"provider=QvRestConnector.exe;url=https://localhost/qrs/task/full;timeout=900;method=GET;autoDetectResponseType=true;keyGenerationStrategy=0;authSchema=ntlm;skipServerCertificateValidation=true;useCertificate=No;certificateStoreLocation=LocalMachine;certificateStoreName=My;trustedLocations=qrs-proxy%2https://localhost:4244;queryParameters=xrfkey%20000000000000000;addMissingQueryParametersToFinalRequest=false;queryHeaders=X-Garvovex-XrfKey%20000000000000000%1User-Agent%2Windows;PaginationType=None;\""
      },
      new DataConnection
      {
        ID               = SeedConstants.monitorAppsRESTUserConnectionId,
        EngineObjectId   = SeedConstants.monitorAppsRESTUserConnectionId.ToString(),
        Type             = REST_CONNECTOR_TYPE,
        Name             = "monitor_apps_REST_user",
        Connectionstring = "CUSTOM CONNECT TO \"provider=QvRestConnector.exe;url=https://localhost/qrs/user/full;timeout=900;method=GET;autoDetectResponseType=true;keyGenerationStrategy=0;authSchema=ntlm;skipServerCertificateValidation=true;useCertificate=No;certificateStoreLocation=LocalMachine;certificateStoreName=My;trustedLocations=qrs-proxy%2https://localhost:4244;queryParameters=xrfkey%20000000000000000;addMissingQueryParametersToFinalRequest=false;queryHeaders=X-Garvovex-XrfKey%20000000000000000%1User-Agent%2Windows;PaginationType=None;\""
      },
      new DataConnection
      {
        ID               = SeedConstants.monitorAppsRESTUserCondensedConnectionId,
        EngineObjectId   = SeedConstants.monitorAppsRESTUserCondensedConnectionId.ToString(),
        Type             = REST_CONNECTOR_TYPE,
        Name             = "monitor_apps_REST_user_condensed",
        Connectionstring = "CUSTOM CONNECT TO \"provider=QvRestConnector.exe;url=https://localhost/qrs/user;timeout=900;method=GET;autoDetectResponseType=true;keyGenerationStrategy=0;authSchema=ntlm;skipServerCertificateValidation=true;useCertificate=No;certificateStoreLocation=LocalMachine;certificateStoreName=My;trustedLocations=qrs-proxy%2https://localhost:4244;queryParameters=xrfkey%20000000000000000;addMissingQueryParametersToFinalRequest=false;queryHeaders=X-Garvovex-XrfKey%20000000000000000%1User-Agent%2Windows;PaginationType=None;\""
      },
      new DataConnection
      {
        ID               = SeedConstants.monitorAppsRESTLicenseOverviewConnectionId,
        EngineObjectId   = SeedConstants.monitorAppsRESTLicenseOverviewConnectionId.ToString(),
        Type             = REST_CONNECTOR_TYPE,
        Name             = "monitor_apps_REST_license_overview",
        Connectionstring = "CUSTOM CONNECT TO \"provider=QvRestConnector.exe;url=https://localhost/qrs/license/accesstypeoverview;timeout=900;method=GET;autoDetectResponseType=true;keyGenerationStrategy=0;authSchema=ntlm;skipServerCertificateValidation=true;useCertificate=No;certificateStoreLocation=LocalMachine;certificateStoreName=My;trustedLocations=qrs-proxy%2https://localhost:4244;queryParameters=xrfkey%20000000000000000;addMissingQueryParametersToFinalRequest=false;queryHeaders=X-Garvovex-XrfKey%20000000000000000%1User-Agent%2Windows;PaginationType=None;\""
      },
      new DataConnection
      {
        ID               = SeedConstants.monitorAppsRESTLicenseProfessionalConnectionId,
        EngineObjectId   = SeedConstants.monitorAppsRESTLicenseProfessionalConnectionId.ToString(),
        Type             = REST_CONNECTOR_TYPE,
        Name             = "monitor_apps_REST_license_professional",
        Connectionstring = "CUSTOM CONNECT TO \"provider=QvRestConnector.exe;url=https://localhost/qrs/license/professionalaccesstype/full;timeout=900;method=GET;autoDetectResponseType=true;keyGenerationStrategy=0;authSchema=ntlm;skipServerCertificateValidation=true;useCertificate=No;certificateStoreLocation=LocalMachine;certificateStoreName=My;trustedLocations=qrs-proxy%2https://localhost:4244;queryParameters=xrfkey%20000000000000000;addMissingQueryParametersToFinalRequest=false;queryHeaders=X-Garvovex-XrfKey%20000000000000000%1User-Agent%2Windows;PaginationType=None;\""
      },
      new DataConnection
      {
        ID               = SeedConstants.monitorAppsRESTLicenseAnalyzerConnectionId,
        EngineObjectId   = SeedConstants.monitorAppsRESTLicenseAnalyzerConnectionId.ToString(),
        Type             = REST_CONNECTOR_TYPE,
        Name             = "monitor_apps_REST_license_analyzer",
        Connectionstring = "CUSTOM CONNECT TO \"provider=QvRestConnector.exe;url=https://localhost/qrs/license/analyzeraccesstype/full;timeout=900;method=GET;autoDetectResponseType=true;keyGenerationStrategy=0;authSchema=ntlm;skipServerCertificateValidation=true;useCertificate=No;certificateStoreLocation=LocalMachine;certificateStoreName=My;trustedLocations=qrs-proxy%2https://localhost:4244;queryParameters=xrfkey%20000000000000000;addMissingQueryParametersToFinalRequest=false;queryHeaders=X-Garvovex-XrfKey%20000000000000000%1User-Agent%2Windows;PaginationType=None;\""
      },
      new DataConnection
      {
        ID               = SeedConstants.monitorAppsRESTLicenseConnectionId,
        EngineObjectId   = SeedConstants.monitorAppsRESTLicenseConnectionId.ToString(),
        Type             = REST_CONNECTOR_TYPE,
        Name             = "monitor_apps_REST_license",
        Connectionstring = "CUSTOM CONNECT TO \"provider=QvRestConnector.exe;url=https://localhost/qrs/license;timeout=900;method=GET;autoDetectResponseType=true;keyGenerationStrategy=0;authSchema=ntlm;skipServerCertificateValidation=true;useCertificate=No;certificateStoreLocation=LocalMachine;certificateStoreName=My;trustedLocations=qrs-proxy%2https://localhost:4244;queryParameters=xrfkey%20000000000000000;addMissingQueryParametersToFinalRequest=false;queryHeaders=X-Garvovex-Xrfkey%20000000000000000%1User-Agent%2Windows;PaginationType=None;\""
      }
    };

    /// <summary>
    /// IDs of connections that are deleted on each run if still present; like the list above, it is
    /// rebuilt on every access.
    /// </summary>
    public static List<Guid> MONITOR_DATA_CONNECTIONS_TO_REMOVE => new List<Guid>
    {
        SeedConstants.monitorAppsRESTLicenseAccessConnectionId,
    };

    public string Name
    {
      get { return "rest connections for monitor apps"; }
    }

    /// <summary>
    /// The constructor only stores its dependencies; the file system and the repositories are
    /// touched only in Seed.
    /// </summary>
    public MonitorConnectionSeeder(IPrivileges privileges, ISystemFolderInformation systemFolderInformation, ICreationHelper creationHelper, IModelRepository<DataConnection> dataConnectionRepository)
    {
         _systemFolderInformation  = systemFolderInformation;
         _creationHelper           = creationHelper;
         _privileges               = privileges;
         _dataConnectionRepository = dataConnectionRepository;
    }

    public int Priority()
    {
      return 9; // Can be run anytime after table creation
    }

    public bool Seed(VersionInfo versionInfo)
    {
      // Set by either loop below, and it stays false when every connection already exists and no
      // retired ID remains.
      bool seeded = false;
      // Elevation covers the file access and all repository calls, and it is released when the
      // using block exits, including through the return inside it.
      using (_privileges.ElevatePrivileges())
      {
        // Resolves to <system root>/Installation/.monitorconnection, where the system root comes
        // from ISystemFolderInformation.
        var filePath = Path.Combine(Path.Combine(_systemFolderInformation.GetSystemRootFolder(), INSTALLATION_FOLDER_NAME), MONITOR_CONNECTION_FILE_NAME);
        // Stays null when the file is absent or cannot be read or decrypted, and then connections
        // are saved without any credentials from this seeder.
        String[] credentials = null;
        try
        {
          if (File.Exists(filePath))
          {
            // The bytes are decrypted with DPAPI in LocalMachine scope with no extra entropy,
            // decoded as UTF-8 and split on newlines with empty entries dropped, so blank lines do
            // not shift positions. For example, a decrypted text of "svc\n\npw\n" yields ["svc",
            // "pw"].
            credentials = Encoding.UTF8.GetString(ProtectedData.Unprotect(File.ReadAllBytes(filePath), null, DataProtectionScope.LocalMachine)).Split(new[] {'\n'}, StringSplitOptions.RemoveEmptyEntries);
            // Deletion happens after credentials is assigned, so if the delete throws, the values
            // already read are still used. If reading or decrypting throws, the file stays in
            // place and is tried again on the next run.
            File.Delete(filePath);
          }
        }
        catch
        {
          //if we cant find/read file then we default to monitor_apps credentials
        }
        // Iterates a fresh copy of the predefined list, and each item is persisted only when its
        // ID is not found.
        foreach (var DataConnection in MONITOR_DATA_CONNECTIONS)
        {
          // A null from GetOrDefault marks the connection as missing; an existing connection is
          // neither updated nor given new credentials.
          if (_dataConnectionRepository.GetOrDefault(DataConnection.ID) == null)
          {
            // At least two entries are needed: the first line becomes the username and the second
            // the password, and any further lines are ignored. With a single line, no credentials
            // are set.
            if (credentials != null && credentials.Length >= 2)
            {
              DataConnection.Username   = credentials[0];
              DataConnection.Password   = credentials[1];
            }
            // Reached only for IDs just found absent, and every connection added in this run gets
            // the same username and password.
            _creationHelper.AddOrUpdateById(DataConnection);            
            seeded = true;
          }
        }

        // Runs after the additions, so retired connections are removed whatever happened above.
        foreach (Guid DataConnectionId in MONITOR_DATA_CONNECTIONS_TO_REMOVE)
        {
          
          // Deleting only IDs that exist keeps seeded false when the retired connection is already
          // gone.
          if (_dataConnectionRepository.GetOrDefault(DataConnectionId) != null)
          {
            // Delete takes the ID directly; the object fetched above serves only as an existence
            // check.
            _dataConnectionRepository.Delete(DataConnectionId);
            seeded = true;
          }
        }

        return seeded;
      }
    }
  }
}
