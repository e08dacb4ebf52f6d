/*
 * Contract for reading the current CultureInfo and applying a given CultureInfo as the locale.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;

namespace BelleRia
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();

        void SetLocale(CultureInfo ci);
    }
}
