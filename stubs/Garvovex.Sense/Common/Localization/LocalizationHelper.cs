// Stand-in for the maker's Garvovex.Sense.Common.Localization.LocalizationHelper: the culture a request asks for,
// the first Accept-Language entry that names a known culture (invariant culture otherwise).
using System.Globalization;
using System.Linq;
using Garvovex.Sense.Common.Communication.Server;

namespace Garvovex.Sense.Common.Localization
{
    public static class LocalizationHelper
    {
        public static CultureInfo GetCultureInfo(this IHttpListenerRequestWrapper httpRequest)
        {
            var languages = httpRequest?.Headers?["Accept-Language"];
            foreach (var language in (languages ?? string.Empty).Split(',').Select(l => l.Split(';')[0].Trim()).Where(l => l.Length > 0 && l != "*"))
            {
                try
                {
                    return CultureInfo.GetCultureInfo(language);
                }
                catch (CultureNotFoundException)
                {
                }
            }
            return CultureInfo.InvariantCulture;
        }
    }
}
