// Stand-in for the maker's REST framework: a file a resource method hands back for download
// (RESTMethod ResponseIsFile); RESTEngine streams it with the given content type.
namespace Garvovex.Sense.Common.Communication.REST.Server
{
    public class FileDownloadInfo
    {
        public FileDownloadInfo(string filePath, string fileName, string contentType)
        {
            FilePath = filePath;
            FileName = fileName;
            ContentType = contentType;
        }

        public string FilePath { get; }
        public string FileName { get; }
        public string ContentType { get; }
    }
}
