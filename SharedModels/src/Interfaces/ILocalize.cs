/*
 * Platform service for reading and setting the current culture; TranslateExtension reads it.
 */
using System.Globalization;

namespace Shared.Models.Interfaces
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);
    }
}
