using log4net;
using System.Globalization;
using time.track.logic.Resources.Localization;

namespace time.track.logic
{
    public static class Shared
    {
        public static ILog Log => time.track.utils.Shared.Log;

        // lang: "PT", "EN", "FR" or "ES"; a language without its own texts falls back to Portuguese
        public static string Rm_GetString(string key, string lang)
        {
            return Resx.ResourceManager.GetString(key, CultureInfo.GetCultureInfo(lang.ToLowerInvariant()));
        }
    }
}
