// Stand-in for the maker's REST framework: settings shared by every REST engine and HTTP listener of the process.
// The HTTP layer reads RecordCommunication (see HttpRecorder); the thread pool values are kept for the callers that
// set them (this stand-in serves requests on the .NET thread pool).
namespace Garvovex.Sense.Common.Communication.REST.Server
{
    public interface IRESTEngineGlobalParameters
    {
        HttpConnectionParameters HttpConnection { get; }
        RecordCommunicationParameters RecordCommunication { get; }
        bool EnableApiLogContext { get; set; }
        bool EnableDosProtector { get; set; }
    }

    public class RESTEngineGlobalParameters : IRESTEngineGlobalParameters
    {
        public HttpConnectionParameters HttpConnection { get; } = new HttpConnectionParameters();
        public RecordCommunicationParameters RecordCommunication { get; } = new RecordCommunicationParameters();
        public bool EnableApiLogContext { get; set; }
        public bool EnableDosProtector { get; set; }
    }

    public class HttpConnectionParameters
    {
        public ThreadPoolParameters ThreadPool { get; } = new ThreadPoolParameters();
    }

    public class ThreadPoolParameters
    {
        public ThreadPoolCoefficients CreateTempWorkerThreadCondition { get; } = new ThreadPoolCoefficients();
        public ThreadPoolCoefficients InitialTempWorkerThreadLifeSpan { get; } = new ThreadPoolCoefficients();
        public ThreadPoolCoefficients AdjustTempWorkerThreadLifeSpanCondition { get; } = new ThreadPoolCoefficients();
        public ThreadPoolCoefficients AdjustedTempWorkerThreadLifeSpan { get; } = new ThreadPoolCoefficients();
    }

    public class ThreadPoolCoefficients
    {
        public int X1 { get; set; }
        public int X2 { get; set; }
        public int X3 { get; set; }
        public int X4 { get; set; }
        public int X5 { get; set; }
    }

    public class RecordCommunicationParameters
    {
        public bool Enabled { get; set; }
        public string FilePath { get; set; }
        /// <summary>Format of the file name: {0} the connection name, {1} the request time.</summary>
        public string FileNameTemplate { get; set; } = "{0}_communication_{1:yyyyMMdd}.txt";
    }
}
