/*
 * A XAML markup extension that turns its Text into a localized string from the embedded
 * AppResources. The lookup uses the culture each instance captures when it is constructed, and an
 * unset Text gives an empty string.
 */
using System;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WildlifeCamera.Interfaces.Native;
using WildlifeCamera.Resources.Localization;

namespace WildlifeCamera.Helper
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "WildlifeCamera.Resources.Localization.AppResources";
        public string Text { get; set; }

        /// <summary>
        /// Lazy creates the ResourceManager once, on the first lookup, and every instance shares
        /// it.
        /// </summary>
        static readonly Lazy<System.Resources.ResourceManager> ResMgr = new Lazy<System.Resources.ResourceManager>(() => new System.Resources.ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        readonly CultureInfo ci = null;

        public TranslateExtension()
        {
            // On other platforms ci stays null, and ResourceManager.GetString with a null culture
            // uses the current UI culture.
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
            {
                ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            }
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return string.Empty;

            var translation = ResMgr.Value.GetString(Text, ci);
            if (translation == null)
            {
                // A missing key fails loudly instead of showing an empty label; where ci is null
                // the culture is left blank.
                throw new ArgumentException(String.Format("Key '{0}' was not found in resources '{1}' for culture '{2}'.", Text, ResourceId, ci?.Name), "Text");
            }

            return translation;
        }
    }
}
