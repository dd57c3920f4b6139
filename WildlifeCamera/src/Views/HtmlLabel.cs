using Xamarin.Forms;

namespace WildlifeCamera.Views
{
    /// <summary>
    /// A Label whose Text is HTML (the help texts use &lt;b&gt;).
    /// </summary>
    public class HtmlLabel : Label
    {
        public HtmlLabel()
        {
            TextType = TextType.Html;
        }
    }
}
