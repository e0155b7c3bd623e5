// Stands in for FFImageLoading.Forms' CachedImage: an image view (Source, Aspect, and SourceProperty for triggers'
// setters) that the device shows like any Forms Image. There is no download cache here: the images the app names
// are the device's own files, or addresses the text screen only prints.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
    }
}
