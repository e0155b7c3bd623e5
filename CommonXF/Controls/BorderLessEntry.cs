using Xamarin.Forms;

namespace CommonXF.Controls
{
    /// <summary>
    /// An Entry drawn without the platform's underline or border; removing it is the renderer's job.
    /// </summary>
    public class BorderLessEntry : Entry
    {
    }
}
