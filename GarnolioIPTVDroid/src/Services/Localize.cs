/*
 * Supplies the ILocalize culture: GetCurrentCultureInfo reads the current UI culture, and
 * SetLocale makes one culture both the formatting culture and the UI culture of the calling
 * thread.
 */
using System.Globalization;
using Shared.Models.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(Shared.Droid.Services.Localize))]

namespace Shared.Droid.Services
{
    /// <summary>
    /// The culture TranslateExtension reads AppResources in.
    /// </summary>
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            return CultureInfo.CurrentUICulture;
        }

        public void SetLocale(CultureInfo ci)
        {
            CultureInfo.CurrentCulture = ci;
            CultureInfo.CurrentUICulture = ci;
        }
    }
}
