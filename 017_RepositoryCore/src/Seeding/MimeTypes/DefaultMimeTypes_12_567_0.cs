using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Seeding.MimeTypes
{
    /// <summary>
    /// Added on upgrade from seed version MimeTypeSeeder.MAP_LESS_SCSS_SEED_VERSION: source maps
    /// and style sheet sources, served as text.
    /// </summary>
    public class DefaultMimeTypes_12_567_0
    {
        public Dictionary<string, MimeType> GetMimeTypes()
        {
            return new Dictionary<string, MimeType>
            {
                { "map", DefaultMimeTypes_12_392_0.Text("application/json") },
                { "less", DefaultMimeTypes_12_392_0.Text("text/css") },
                { "scss", DefaultMimeTypes_12_392_0.Text("text/x-scss") },
            };
        }
    }
}
