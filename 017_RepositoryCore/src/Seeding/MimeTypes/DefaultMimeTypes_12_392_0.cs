/*
 * Builds the base set of media types seeded on a new installation, as a dictionary from
 * comma-separated extension lists to MimeType entries. Text and Binary create each entry with its
 * Binary flag set to false or true. The later 12_567_0 set reuses these two helpers. GetMimeTypes
 * builds a new dictionary on each call, so a caller that changes the result does not affect later
 * calls.
 */
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Seeding.MimeTypes
{
    /// <summary>
    /// The base set of media types seeded on a new installation. Each key is a comma-separated
    /// list of file extensions served with that media type; an extension appears in one key only,
    /// across all sets.
    /// </summary>
    public class DefaultMimeTypes_12_392_0
    {
        public Dictionary<string, MimeType> GetMimeTypes()
        {
            // Keys must differ, because a collection initializer calls Add, which throws
            // ArgumentException on a duplicate key. For example, the key
            // "txt,log,tab,prn,skv,fix,dat,mem,md" maps all nine extensions to one text/plain
            // entry.
            return new Dictionary<string, MimeType>
            {
                { "html,htm", Text("text/html") },
                { "css", Text("text/css") },
                { "js", Text("application/javascript") },
                { "json,qext", Text("application/json") },
                { "xml", Text("text/xml") },
                { "txt,log,tab,prn,skv,fix,dat,mem,md", Text("text/plain") },
                { "csv", Text("text/csv") },
                { "svg", Text("image/svg+xml") },
                { "kml", Text("application/vnd.google-earth.kml+xml") },
                { "png", Binary("image/png") },
                { "jpg,jpeg", Binary("image/jpeg") },
                { "gif", Binary("image/gif") },
                { "ico", Binary("image/x-icon") },
                { "bmp", Binary("image/bmp") },
                { "woff", Binary("application/font-woff") },
                { "woff2", Binary("font/woff2") },
                { "ttf", Binary("application/x-font-ttf") },
                { "otf", Binary("font/otf") },
                { "eot", Binary("application/vnd.ms-fontobject") },
                { "pdf", Binary("application/pdf") },
                { "zip", Binary("application/zip") },
                { "xls,xlw", Binary("application/vnd.ms-excel") },
                { "xlsx", Binary("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet") },
                { "xlsm", Binary("application/vnd.ms-excel.sheet.macroEnabled.12") },
                { "qvf,qvd,qvx,qvo", Binary("application/octet-stream") },
            };
        }

        /// <summary>
        /// Returns a new instance on each call, so no two entries share a MimeType object.
        /// </summary>
        internal static MimeType Text(string mime)
        {
            return new MimeType { Mime = mime, Binary = false };
        }

        internal static MimeType Binary(string mime)
        {
            return new MimeType { Mime = mime, Binary = true };
        }
    }
}
