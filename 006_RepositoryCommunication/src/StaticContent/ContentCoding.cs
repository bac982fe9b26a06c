/*
 * Holds the HTTP content-coding tokens for identity, gzip and deflate as shared strings.
 */
namespace Repository.Communication.StaticContent
{
    public static class ContentCoding
    {
        public static readonly string Identity = "identity";
        public static readonly string GZip = "gzip";
        public static readonly string Deflate = "deflate";
    }
}
