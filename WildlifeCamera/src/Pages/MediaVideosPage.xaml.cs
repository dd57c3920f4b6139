using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaVideosPage : BaseContentPage
    {
        public MediaVideosPage()
        {
            // Builds the XAML toolbar, grid and list; must precede any element access.
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, ""); // removes the back button title on the navigation page

        }
    }
}
