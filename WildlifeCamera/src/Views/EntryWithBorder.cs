using Xamarin.Forms;

namespace WildlifeCamera.Views
{
    /// <summary>
    /// An Entry drawn with a border; without a platform renderer it is a plain Entry.
    /// </summary>
    public class EntryWithBorder : Entry
    {
    }
}
