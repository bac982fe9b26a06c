// Stand-in for the maker's HTTP server layer: the communication recording (command line RecordCommunication,
// switched at run time through IRESTEngineGlobalParameters.RecordCommunication). While it is enabled, each request
// and its response are appended to a text file in RecordCommunication.FilePath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Garvovex.Sense.Common.Communication.Server
{
    public interface IHttpRecording
    {
        HttpRecordingEntry Request { get; }
        HttpRecordingEntry Response { get; }
        void AddCustomValue(string key, object value);
    }

    public class HttpRecordingEntry
    {
        public string Headers { get; set; }
        public string Body { get; set; }
    }

    public class HttpRecording : IHttpRecording
    {
        public HttpRecording(string connectionName, IHttpListenerRequestWrapper request)
        {
            ConnectionName = connectionName;
            Started = DateTime.UtcNow;
            Method = request.HttpMethod;
            Url = request.RawUrl;
            Request.Headers = string.Join(Environment.NewLine, request.Headers.AllKeys.Select(k => k + ": " + request.Headers[k]));
        }

        public string ConnectionName { get; }
        public DateTime Started { get; }
        public string Method { get; }
        public string Url { get; }
        public HttpRecordingEntry Request { get; } = new HttpRecordingEntry();
        public HttpRecordingEntry Response { get; } = new HttpRecordingEntry();
        public IList<KeyValuePair<string, string>> CustomValues { get; } = new List<KeyValuePair<string, string>>();

        public void AddCustomValue(string key, object value)
        {
            CustomValues.Add(new KeyValuePair<string, string>(key, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)));
        }
    }

    public interface IHttpRecorder
    {
        /// <summary>Returns null while recording is off.</summary>
        IHttpRecording Begin(string connectionName, IHttpListenerRequestWrapper request);
        void End(IHttpRecording recording, IHttpListenerResponseWrapper response);
    }

    public class HttpRecorder : IHttpRecorder
    {
        private static readonly object _fileLock = new object();
        private readonly IRESTEngineGlobalParameters _parameters;

        public HttpRecorder(IRESTEngineGlobalParameters parameters)
        {
            _parameters = parameters;
        }

        public IHttpRecording Begin(string connectionName, IHttpListenerRequestWrapper request)
        {
            return _parameters.RecordCommunication.Enabled ? new HttpRecording(connectionName, request) : null;
        }

        public void End(IHttpRecording recording, IHttpListenerResponseWrapper response)
        {
            var entry = recording as HttpRecording;
            if (entry == null) return;
            var settings = _parameters.RecordCommunication;
            var folder = string.IsNullOrEmpty(settings.FilePath) ? Path.GetTempPath() : (Directory.Exists(settings.FilePath) ? settings.FilePath : Path.GetDirectoryName(settings.FilePath));
            var fileName = string.Format(CultureInfo.InvariantCulture, settings.FileNameTemplate ?? "{0}_{1:yyyyMMdd}.txt", entry.ConnectionName, entry.Started);

            var text = new StringBuilder();
            text.AppendLine(FormattableString.Invariant($"=== {entry.Started:O} {entry.Method} {entry.Url} -> {response.StatusCode}"));
            text.AppendLine(entry.Request.Headers);
            if (entry.Request.Body != null) text.AppendLine(entry.Request.Body);
            foreach (var value in entry.CustomValues) text.AppendLine(value.Key + ": " + value.Value);
            text.AppendLine("---");
            if (entry.Response.Body != null) text.AppendLine(entry.Response.Body);

            // A recording that cannot be written is dropped; the call it records has been answered already.
            try
            {
                lock (_fileLock)
                {
                    if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder ?? string.Empty, fileName), text.ToString());
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
