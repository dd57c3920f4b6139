/*
 * Content page loaded from compiled XAML that sets an empty back-button title for pages pushed
 * above it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace WildlifeCamera.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaPhotosPage : BaseContentPage
    {
        public MediaPhotosPage()
        {
            InitializeComponent();

            // The back-button title applies to pages pushed on top of this one, so their back
            // button shows no text.
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
