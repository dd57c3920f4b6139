using Xamarin.Forms;

namespace WildlifeCamera.Views
{
    /// <summary>
    /// A ViewCell that a platform renderer draws without the selection highlight; the list's
    /// own items show the choice.
    /// </summary>
    public class NoSelectionCell : ViewCell
    {
    }
}
