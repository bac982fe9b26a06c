/*
 * Serves a single file from a directory reference by mapping the request path onto that directory
 * on disk. The decoded request path must start with the reference's external path. The remainder
 * is joined to the on-disk root, normalized, and refused if it leaves the root or has no file
 * extension. On success it builds a file reference that carries over the cache policy and serve
 * options, and passes it to the wrapped file server. Every refusal returns false, and traversal
 * attempts and path errors are logged.
 */
using System;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.IO;
using System.IO;
using System.Web;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;

namespace Repository.Communication.StaticContent
{
    internal class DirectoryReferenceServer : Loggable, IReferenceServer
    {
        private readonly IReferenceServer _fileReferenceServer;
        private readonly IFileSystem _fileSystem;
        private readonly IFileDataLocationTranslator _locationTranslator;
        private readonly ICallContext _callContext;
        /// <summary>
        /// Only a reference with this ID passes its LogicalPath on to the file reference; all
        /// others send an empty LogicalPath.
        /// </summary>
        private readonly Guid CustomConnector64RootFolderId = Guid.Parse("A273A37D-200C-4B33-9A5C-26CA91915F31");

        public DirectoryReferenceServer(IReferenceServer fileReferenceServer,
            IQSLogManager logManager,
            IFileSystem fileSystem,
            IFileDataLocationTranslator locationTranslator,
            ICallContext callContext)
            : base(Facility.ServiceHost, logManager)
        {
            _fileReferenceServer = fileReferenceServer;
            _fileSystem = fileSystem;
            _locationTranslator = locationTranslator;
            _callContext = callContext;
        }
        public bool ServeReference(IStaticContentReferenceBase reference, IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, IHttpRecording httpRecording)
        {
            string rootPath = _locationTranslator.GetDataLocationOnDisk(reference.DataLocation);

            string fileName = HttpUtility.UrlDecode(httpRequest.FindFileName());

            // The prefix test ignores case, and a mismatch is logged as a traversal attempt rather
            // than treated as a missing file.
            if (!fileName.StartsWith(reference.ExternalPath, StringComparison.OrdinalIgnoreCase))
            {
                LogDirectoryTraversalError(fileName);
                return false;
            }

            fileName = fileName.Substring(reference.ExternalPath.Length);

            if (!GetAbsolutePath(rootPath, fileName, out string path))
                return false;
            StaticContentReference staticContentReference = new StaticContentReference
            {
                DataLocation = "file://" + path,
                StaticContentDataType = StaticContentDataTypeEnum.File,
                CachePolicy = reference.CachePolicy,
                ServeOptions = reference.ServeOptions ,              
                LogicalPath =  reference.ID == CustomConnector64RootFolderId ? reference.LogicalPath : string.Empty
            };
            return _fileReferenceServer.ServeReference(staticContentReference,httpRequest, httpResponse, httpRecording);
        }

        private bool GetAbsolutePath(string rootPath, string fileName, out string absolutePath)
        {
            absolutePath = string.Empty;
            string filePath = string.Empty;
            try
            {
                // Leading slashes are removed so Path.Combine does not treat the remainder as
                // rooted, which would discard rootPath; forward slashes become the platform
                // separator.
                filePath = Path.Combine(rootPath, fileName.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
                // GetFullPath collapses ".." segments, so "a/../../x" is resolved before the
                // containment check below. Invalid path characters throw and are reported as
                // false.
                absolutePath = Path.GetFullPath(filePath);
            }
            catch (Exception)
            {
                Log.Warn(new LogData(_callContext.ProxySession),$"Not able to get full path for {filePath}");                
                return false;
            }

            // Adding the separator stops a sibling folder from passing the test: with root
            // "C:\site", the path "C:\siteX\f.js" does not start with "C:\site\".
            string rootWithSeparator = rootPath.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            if (!absolutePath.StartsWith(rootWithSeparator, StringComparison.OrdinalIgnoreCase))
            {
                LogDirectoryTraversalError(fileName);
                return false;
            }

            // Paths with no extension, such as directory names, are refused; Trim turns ".html"
            // into "html".
            string fileExtension =  _fileSystem.GetFileInfo(absolutePath).Extension.Trim('.');
            if (string.IsNullOrWhiteSpace(fileExtension))
            {
                return false;
            }
            return true;
        }

        private void LogDirectoryTraversalError(string fileName)
        {
            Log.Info(new LogData(_callContext.ProxySession), $"Attempt to access files outside of application detected : {fileName}");
        }

        
    }
}
