using System.Globalization;
using log4net;
using time.track.logic.Resources.Localization;

namespace time.track.logic
{
    public class Shared
    {
        /// <summary>
        /// The same logger as time.track.utils.Shared.Log.
        /// </summary>
        public static ILog Log
        {
            get { return time.track.utils.Shared.Log; }
        }

        /// <summary>
        /// Text of a Resx key in a language given as "PT", "EN", "FR" or "ES" (or a culture name
        /// such as "pt-PT"). A missing key gives null.
        /// </summary>
        public static string Rm_GetString(string key, string language)
        {
            return Resx.ResourceManager.GetString(key, GetCulture(language));
        }

        private static CultureInfo GetCulture(string language)
        {
            switch ((language ?? "").ToUpperInvariant())
            {
                case "PT":
                    return new CultureInfo("pt-PT");
                case "EN":
                    return new CultureInfo("en-GB");
                case "FR":
                    return new CultureInfo("fr-FR");
                case "ES":
                    return new CultureInfo("es-ES");
                case "":
                    return CultureInfo.CurrentUICulture;
                default:
                    return new CultureInfo(language);
            }
        }
    }
}
