/*
 * XAML markup extension that looks Text up in AppResources for the culture the platform ILocalize
 * service reports. It returns the key itself when no resource matches, and an empty string when
 * Text is null.
 */
using Shared.Models.Interfaces;
using Shared.Models.Resources;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Models.Helpers
{
	[ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private readonly CultureInfo ci;

        public TranslateExtension()
        {
            // The culture is read once here, so a later SetLocale affects only extensions created
            // after that call.
            ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return "";

            var translation = AppResources.ResourceManager.GetString(Text, ci);
           
            if (translation == null)
            {
                translation = Text; // returns the key, which gets displayed to the user
            }

            return translation;
        }
    }
}
