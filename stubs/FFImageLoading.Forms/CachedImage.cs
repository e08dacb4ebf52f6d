// Stand-in for FFImageLoading.Forms (the package is not served): CachedImage shows its Source
// like a Forms Image, without the library's caching.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
    }
}
