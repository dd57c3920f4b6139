/*
 * Platform contract that reads the device culture and sets the app's locale.
 */
using System.Globalization;

namespace WildlifeCamera.Interfaces.Native
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);
    }
}
