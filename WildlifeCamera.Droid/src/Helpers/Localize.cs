/*
 * Maps the Android default locale to a .NET CultureInfo and applies a culture to the current
 * thread. The Android tag is turned into a .NET name, adjusted for codes that .NET names
 * differently, and tried. If .NET rejects it, a language-only fallback is tried, with "en" as the
 * last resort.
 */
using System.Globalization;
using System.Threading;
using WildlifeCamera.Helper;
using WildlifeCamera.Interfaces.Native;
using Java.Util;

namespace WildlifeCamera.Droid.Helpers
{
    public class Localize : ILocalize
    {
        public Localize() { }

        public void SetLocale(CultureInfo ci)
        {
            // Only the calling thread changes; other threads keep their culture.
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        public CultureInfo GetCurrentCultureInfo()
		{
			var netLanguage = "en";
            var androidLocale = Java.Util.Locale.Default;
            // Android writes locales with underscores, so "in_ID" becomes "in-ID" and then
            // "id-ID".
            netLanguage = AndroidToDotnetLanguage(androidLocale.ToString().Replace("_", "-"));

            CultureInfo ci = null;
			try
			{
				ci = new CultureInfo(netLanguage);
			}
			catch (CultureNotFoundException)
			{
				try
				{
					// The fallback uses the language code from PlatformCulture: "gsw" becomes
					// "de-CH", and other codes are used as they are.
					var fallback = ToDotnetFallbackLanguage(new PlatformCulture(netLanguage));
					ci = new CultureInfo(fallback);
				}
				catch (CultureNotFoundException)
				{
                    ci = new CultureInfo("en");
				}
			}

			return ci;
		}

        private string AndroidToDotnetLanguage(string androidLanguage)
		{
			var netLanguage = androidLanguage;
            switch (androidLanguage)
            {
                case "ms-BN":   // "Malaysian (Brunei)" not supported .NET culture
                case "ms-MY":   // "Malaysian (Malaysia)" not supported .NET culture
                case "ms-SG":   // "Malaysian (Singapore)" not supported .NET culture
                    netLanguage = "ms"; // closest supported
                    break;
                case "in-ID":  // "Indonesian (Indonesia)" has different code in  .NET
                    netLanguage = "id-ID"; // correct code for .NET
                    break;
				case "gsw-CH":
					netLanguage = "de-CH";
					break;
            }
            return netLanguage;
        }

		private string ToDotnetFallbackLanguage(PlatformCulture platCulture)
		{
		    var netLanguage = platCulture.LanguageCode; 
		    switch (platCulture.LanguageCode)
			{
				case "gsw":
					netLanguage = "de-CH";
					break;
            }
			return netLanguage;
		}

	}
}
