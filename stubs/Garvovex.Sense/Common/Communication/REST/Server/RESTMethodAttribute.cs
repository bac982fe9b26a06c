// Stand-in for the maker's REST framework (Garvovex.Sense.Common.Communication.REST.Server): the attributes
// that declare a resource interface's routes. RESTEngine reads them to build its route table.
using System;

namespace Garvovex.Sense.Common.Communication.REST.Server
{
    /// <summary>HTTP verbs; the code uses both spellings, so the mixed-case ones are aliases.</summary>
    public enum HTTPMethod
    {
        GET,
        POST,
        PUT,
        DELETE,
        PATCH,
        Get = GET,
        Post = POST,
        Put = PUT,
        Delete = DELETE,
        Patch = PATCH
    }

    /// <summary>Kinds of uploaded file a BodyIsFile method accepts (checked against the request's Content-Type).</summary>
    public enum FileContentType
    {
        Undefined,
        ALL,
        AnyFile,
        QVF,
        GARVOVEX_SENSE_APP,
        GARVOVEX_VIEW_APP,
        ZIP,
        Excel2007
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class RESTMethodAttribute : Attribute
    {
        public RESTMethodAttribute()
        {
        }

        public RESTMethodAttribute(HTTPMethod method, string uriTemplate)
        {
            Method = method;
            URITemplate = uriTemplate;
        }

        public RESTMethodAttribute(HTTPMethod method, string uriTemplate, string bodyParameter)
            : this(method, uriTemplate)
        {
            BodyParameter = bodyParameter;
        }

        public HTTPMethod Method { get; set; }
        public string URITemplate { get; set; }
        /// <summary>Name of the method parameter that receives the request body.</summary>
        public string BodyParameter { get; set; }
        public bool Public { get; set; }
        public string ID { get; set; }
        public bool CanPartialUpdate { get; set; }
        /// <summary>The body is a file: it is saved to the engine's temporary folder and its path is passed.</summary>
        public bool BodyIsFile { get; set; }
        public FileContentType[] AcceptableFileContentTypes { get; set; }
        /// <summary>The result (a FileDownloadInfo) is sent as a file download.</summary>
        public bool ResponseIsFile { get; set; }
    }

    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class RESTResourceAttribute : Attribute
    {
        public bool Public { get; set; }
        public string ID { get; set; }
        public bool QVLEntity { get; set; }
    }
}
