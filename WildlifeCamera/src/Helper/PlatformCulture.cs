namespace WildlifeCamera.Helper
{
    /// <summary>
    /// The language part of a platform language code, e.g. "de" of "de-CH".
    /// </summary>
    public class PlatformCulture
    {
        public string LanguageCode { get; private set; }

        public PlatformCulture(string platformCultureString)
        {
            LanguageCode = platformCultureString.Replace("_", "-").Split('-')[0];
        }
    }
}
