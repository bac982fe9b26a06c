/*
 * Serves a static-content reference as an HTTP response from a file on disk. It handles full GET,
 * HEAD, conditional 304 replies and single byte-range requests. ServeReference resolves the media
 * type from the extension, reads file metadata through the data-location translator and file
 * system, and fills the recording. It then either hands off to HandlePartialDownload when a Range
 * header is present, or runs the cache check and streams the whole file. Both paths use SetHeaders
 * for content type, custom headers and content coding, and GetResponseStream to wrap the output in
 * gzip or deflate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Stream = System.IO.Stream;

namespace Repository.Communication.StaticContent
{
    /// <summary>
    /// Implements IReferenceServer for file-backed references. Unsupported extensions, unacceptable
    /// encodings and failing custom headers escape as exceptions. A missing file or an unhandled
    /// method is reported as a false return.
    /// </summary>
    class FileReferenceServer : Loggable, IReferenceServer
    {
        private readonly ITypeResolver _typeResolver;
        private readonly ICacheControlHandler _cacheControlHandler;
        private readonly IResourceTypeHandler _resourceTypeHandler;
        private readonly IResourceStreamFactory _resourceStreamFactory;
        private readonly IFileSystem _fileSystem;
        private readonly IFileDataLocationTranslator _dataLocationTranslator;
        private readonly ICallContext _callContext;
        /// <summary>
        /// Buffer of 5120 bytes, used for CopyTo on full downloads and for the chunked read loop on
        /// range downloads.
        /// </summary>
        private const int STREAM_BUFFER_SIZE = 5 * 1024;

        public FileReferenceServer(
            ITypeResolver typeResolver,
            ICacheControlHandler cacheControlHandler,
            IResourceTypeHandler resourceTypeHandler,
            IResourceStreamFactory resourceStreamFactory,
            IQSLogManager logManager,
            IFileSystem fileSystem,
            IFileDataLocationTranslator dataLocationTranslator,
            ICallContext callContext)
            : base(Facility.Communication, logManager)
        {
            _typeResolver = typeResolver;
            _cacheControlHandler = cacheControlHandler;
            _resourceTypeHandler = resourceTypeHandler;
            _resourceStreamFactory = resourceStreamFactory;
            _fileSystem = fileSystem;
            _dataLocationTranslator = dataLocationTranslator;
            _callContext = callContext;
        }

        /// <summary>
        /// Returns true once a reply has been set up (200, 206, 304 or 416). Returns false when the
        /// file is absent or the method is neither GET nor HEAD.
        /// </summary>
        public bool ServeReference(IStaticContentReferenceBase reference, IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, IHttpRecording httpRecording)
        {
            // Resolved before the file lookup, so an unsupported extension throws even when the
            // file does not exist.
            ResourceType resourceType = GetResourceType(reference);

            IFileInformation resource;
            DateTime lastMod;
            long fileLength;
            // On this failure nothing has been written to the response yet.
            if (!GetFileMetaData(reference, out resource, out lastMod, out fileLength))
            {
                return false;
            }

            // Runs before any branching, so 304 and range replies are recorded too.
            PopulateRecording(httpRecording, reference, resource);
            httpResponse.Headers["Accept-Ranges"] = "bytes";

            // Range requests return from here and never reach the cache handler below.
            if (!string.IsNullOrEmpty(httpRequest.Headers["Range"]))
            {
                return HandlePartialDownload(httpRequest, httpResponse, fileLength, resource, resourceType, reference);
            }

            // The cache handler decides from lastMod, the request and the reference's policy; an
            // unchanged resource gets a bodiless 304.
            if (!_cacheControlHandler.ResourceModified(lastMod, httpRequest, httpResponse, reference.CachePolicy))
            {
                httpResponse.StatusCode = (int)HttpStatusCode.NotModified;
                return true;
            }

            string contentCoding;
            // Passes the real file length, which together with IsBinary decides the flag given to
            // the encoding choice.
            SetHeaders(reference, resourceType, fileLength, httpRequest, httpResponse, out contentCoding);
            if (httpRequest.HttpMethod.Equals("GET"))
            {
                using (Stream resourceStream = _resourceStreamFactory.GetResourceStream(reference, httpRequest, resource))
                using (Stream responseStream = GetResponseStream(contentCoding, httpResponse.OutputStream))
                {
                    // Disposing responseStream closes the response output and, for gzip or
                    // deflate, writes the final compressed block.
                    resourceStream.CopyTo(responseStream, STREAM_BUFFER_SIZE);
                }
                return true;
            }

            if (httpRequest.HttpMethod.Equals("HEAD"))
            {
                // HEAD gets the same headers as GET but a zero content length and no body.
                httpResponse.ContentLength64 = 0L;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds descriptive values about the reference and file to the HTTP recording; the body is
        /// recorded as the literal text "&lt;bytes&gt;" rather than the file content.
        /// </summary>
        private void PopulateRecording(IHttpRecording httpRecording, IStaticContentReferenceBase reference, IFileInformation resource)
        {
            httpRecording.IfNotNull(recording =>
            {
                recording.Response.Body = "<bytes>";
                recording.AddCustomValue("Static Content|Reference Type", _typeResolver.GetType(reference.GetType()).Name);

                var staticReference = reference as StaticContentReference;
                if (staticReference != null)
                {
                    // The first non-empty collection, checked in this order, names the library
                    // type; when all four are empty no library type is recorded.
                    string libraryType = staticReference.ContentLibrarys.Any() ? "ContentLibrary" :
                        staticReference.AppContents.Any() ? "AppContent" :
                        staticReference.Extensions.Any() ? "Extension" :
                        staticReference.SharedContents.Any() ? "SharedContent" : null;

                    if (libraryType != null)
                    {
                        recording.AddCustomValue("Static Content|Library Type", libraryType);
                    }
                    recording.AddCustomValue("Static Content|Creation Type", staticReference.CreationType);
                    recording.AddCustomValue("Static Content|Security Type", staticReference.StaticContentSecurityType);
                }

                var tempReference = reference as TempContent;
                if (tempReference != null)
                {
                    recording.AddCustomValue("Static Content|Serve Once", tempReference.ServeOnce);
                    recording.AddCustomValue("Static Content|Expiration Date", tempReference.ExpirationDate);
                }
                
                if (!string.IsNullOrEmpty(reference.LogicalPath))
                {
                    recording.AddCustomValue("Static Content|Logical Path", reference.LogicalPath);
                }
                // File path and size come from the resolved file on disk, not from the reference.
                recording.AddCustomValue("Static Content|File Path", resource.FullName);
                recording.AddCustomValue("Static Content|File Size", resource.Length);
                recording.AddCustomValue("Static Content|Data Type", reference.StaticContentDataType);
            });
        }

        /// <summary>
        /// Copies the resource type's configured headers onto the response; a null collection adds
        /// none.
        /// </summary>
        private void AddCustomHttpHeaders(ResourceType resourceType, IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse)
        {
            if (resourceType.CustomHttpHeaders != null)
            {
                foreach (KeyValuePair<string, string> header in resourceType.CustomHttpHeaders)
                {
                    // If the header collection rejects a name or value, the key and URL are logged
                    // and the exception is rethrown, failing the whole request.
                    try
                    {
                        httpResponse.Headers[header.Key] = header.Value;
                    }
                    catch (Exception)
                    {
                        Log.Error(new LogData(_callContext.ProxySession), $"Header missing: {header.Key} URL: {httpRequest.RawUrl}");
                        throw;
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        private static Stream GetResponseStream(string contentCoding, Stream outputStream)
        {
            if (contentCoding.Equals(ContentCoding.GZip, StringComparison.Ordinal))
            {
                return new GZipStream(outputStream, CompressionMode.Compress, false);
            }

            if (contentCoding.Equals(ContentCoding.Deflate, StringComparison.Ordinal))
            {
                return new DeflateStream(outputStream, CompressionMode.Compress, false);
            }

            return outputStream;
        }

        /// <summary>
        /// Cuts at the first '?', so "/files/report.pdf?v=2" becomes "/files/report.pdf"; a path
        /// without '?' is returned unchanged.
        /// </summary>
        private static string StripQueryParameters(string path)
        {
            int position = path.IndexOf('?');
            return position > -1 ? path.Substring(0, position) : path;
        }

        /// <summary>
        /// Takes the extension from FileName, or from DataLocation when FileName is null or empty,
        /// and maps it to a ResourceType. An unknown extension is logged at debug level and becomes
        /// an unsupported-media-type exception.
        /// </summary>
        private ResourceType GetResourceType(IStaticContentReferenceBase reference)
        {
            var fileExtension = Path.GetExtension(string.IsNullOrEmpty(reference.FileName)
                            ? reference.DataLocation
                            : reference.FileName);
            var resourceType = _resourceTypeHandler.GetResourceType(fileExtension);
            if (resourceType == null)
            {
                Log.Debug(new LogData(_callContext.ProxySession), () => string.Format(CultureInfo.InvariantCulture, "Request failed: unsupported extension {0}", fileExtension));
                // With a debugger attached, execution pauses here for any unknown extension other
                // than .map.
                if (Debugger.IsAttached && fileExtension != ".map")
                {
                    Debugger.Break();
                }
                throw StaticContentException.UnsupportedMediaType();
            }

            return resourceType;
        }

        /// <summary>
        /// Maps the reference's data location to a path on disk and reads the file's info. When the
        /// file does not exist it returns false, with lastMod set to the current UTC time and
        /// fileLength 0.
        /// </summary>
        private bool GetFileMetaData(IStaticContentReferenceBase reference, out IFileInformation resource, out DateTime lastMod, out long fileLength)
        {
            lastMod = DateTime.UtcNow;
            fileLength = 0;

            var absoluteFilePath = _dataLocationTranslator.GetDataLocationOnDisk(reference.DataLocation);
            resource = _fileSystem.GetFileInfo(absoluteFilePath);

            if (!resource.Exists)
            {
                Log.Debug(new LogData(_callContext.ProxySession), () => string.Format(CultureInfo.InvariantCulture,
                    "Request failed: reference found but no corresponding file found at {0}", absoluteFilePath));
                return false;
            }

            lastMod = resource.LastWriteTimeUtc;
            fileLength = resource.Length;
            return true;
        }

        /// <summary>
        /// Serves one byte range: it validates the parsed range, clamps its end, writes 206 with
        /// Content-Range and the range length, then copies exactly that span. Any parse or
        /// validation failure becomes a 416 reply and returns true.
        /// </summary>
        private bool HandlePartialDownload(IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, long fileLength, IFileInformation resource, ResourceType resourceType, IStaticContentReferenceBase reference)
        {
            long rangeStart;
            long rangeEnd;

            try
            {
                string unit;
                ParseContentRangeHeader(httpRequest.Headers["Range"], fileLength, out unit, out rangeStart, out rangeEnd);
                // Only the bytes unit is accepted, compared case-insensitively; the bare throws
                // here only jump to the 416 handler.
                if (!unit.Equals("bytes", StringComparison.OrdinalIgnoreCase))
                {
                    throw new Exception();
                }
                if (rangeStart > rangeEnd)
                {
                    throw new Exception();
                }
                // A start at or past the end cannot be satisfied, e.g. start 1000 on a 1000-byte
                // file.
                if(rangeStart >= fileLength)
                {
                    throw new Exception();
                }
                // For example, "bytes=900-5000" on a 1000-byte file becomes 900-999.
                if (rangeEnd >= fileLength) //If the client asks for more than is there, then just serve the end.
                {
                    rangeEnd = fileLength - 1;
                }
            }
            catch (Exception)
            {
                httpResponse.Headers["Content-Range"] = FormattableString.Invariant($"{"bytes"} */ {fileLength}");
                httpResponse.StatusCode = 416; //REQUEST_RANGE_NOT_SATISFIABLE
                return true;
            }
            
            // For "bytes=100-" on a 1000-byte file this yields "bytes 100-999/1000" and a length
            // of 900.
            httpResponse.Headers["Content-Range"] = FormattableString.Invariant($"{"bytes"} {rangeStart}-{rangeEnd}/{fileLength}");
            httpResponse.ContentLength64 = rangeEnd - rangeStart + 1;
            httpResponse.StatusCode = 206; //PARTIAL_CONTENT
            
            string contentCoding;
            // A length of zero keeps SetHeaders from choosing compression, so the body matches the
            // declared range length.
            SetHeaders(reference, resourceType, 0L, httpRequest, httpResponse, out contentCoding);
            if (httpRequest.HttpMethod.Equals("GET"))
            {
                var buffer = new byte[STREAM_BUFFER_SIZE];

                using (Stream resourceStream = _resourceStreamFactory.GetResourceStream(reference, httpRequest, resource))
                using (Stream responseStream = GetResponseStream(contentCoding, httpResponse.OutputStream))
                {
                    int bytesRead;
                    long bytesWrote = 0;

                    // The resource stream must support seeking to the range start.
                    resourceStream.Seek(rangeStart, SeekOrigin.Begin);
                    // Each read asks for at most the bytes still owed. For range 0-9999 with the
                    // 5120-byte buffer, reads request 5120, then 4880, then 0, which ends the
                    // loop; a stream that ends early also ends it.
                    while ((bytesRead = resourceStream.Read(buffer, 0, (int)Math.Min(buffer.Length, (rangeEnd - rangeStart) - bytesWrote + 1))) > 0)
                    {
                        responseStream.Write(buffer, 0, bytesRead);
                        bytesWrote += bytesRead;
                    }
                }
                return true;
            }

            if (httpRequest.HttpMethod.Equals("HEAD"))
            {
                // As in the full path, HEAD keeps the range headers but sends no body.
                httpResponse.ContentLength64 = 0L;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Splits "unit=start-end" on '=' and then at the first '-'. The start must parse, while an
        /// end that does not parse, as in "bytes=500-", becomes the last byte. A header with no
        /// '=', no '-' or a non-numeric start throws, which the caller turns into 416.
        /// </summary>
        private static void ParseContentRangeHeader(string header, long fileLength, out string rangeUnit, out long rangeStart, out long rangeEnd)
        {
            var rangeParts = header.Split('=');
            rangeUnit = rangeParts[0].Trim();

            var separatorIndex = rangeParts[1].IndexOf('-');
            var rangeAsArr = new[] { rangeParts[1].Substring(0, separatorIndex), rangeParts[1].Substring(separatorIndex + 1) };
            rangeStart = Convert.ToInt64(rangeAsArr[0], CultureInfo.InvariantCulture);

            if (!Int64.TryParse(rangeAsArr[1], NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out rangeEnd))
            {
                rangeEnd = fileLength-1;
            }
        }

        /// <summary>
        /// Applies the headers shared by full and range replies and picks the content coding from
        /// Accept-Encoding. The flag passed is true for binary types or lengths under 400 bytes.
        /// </summary>
        private void SetHeaders(IStaticContentReferenceBase reference, ResourceType resourceType, long fileLength, IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, out string contentCoding)
        {
            AddCustomHttpHeaders(resourceType, httpRequest, httpResponse);
            // Responses under this logical path may only be framed by the same origin, stated
            // through both CSP and X-Frame-Options.
            if (reference.LogicalPath.StartsWith("/customdata/64/", StringComparison.OrdinalIgnoreCase))
            {
                httpResponse.Headers["content-security-policy"] = "frame-ancestors 'self'";
                httpResponse.Headers["x-frame-options"] = "SAMEORIGIN";
            }

            httpResponse.ContentType = resourceType.ContentType;

            contentCoding = EncodingHelper.PreferredEncoding(httpRequest.Headers["Accept-Encoding"], resourceType.IsBinary || fileLength < 400L);
            // No acceptable coding means the request fails as Not Acceptable.
            if (contentCoding == null)
            {
                throw StaticContentException.NotAcceptable();
            }

            // Identity needs no Content-Encoding header.
            if (contentCoding != ContentCoding.Identity)
            {
                httpResponse.Headers[HttpResponseHeader.ContentEncoding] = contentCoding;
            }

            // Temporary content gets a Content-Disposition built from the last segment of its
            // logical path, with any query string removed.
            var tempReference = reference as TempContent;
            if (tempReference != null)
            {
                httpResponse.Headers["Content-Disposition"] =
                    Garvovex.Sense.Communication.Communication.HttpConstants.GenerateContentDispositionValue(Path.GetFileName(StripQueryParameters(tempReference.LogicalPath)));
            }
        }
    }
}
