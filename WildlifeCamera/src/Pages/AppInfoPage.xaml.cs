/*
 * Builds a page from compiled XAML and blanks the back-button text for pages opened from it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WildlifeCamera.ViewModels;
using WildlifeCamera.Helper;
using WildlifeCamera.Behaviors;
using FFImageLoading.Forms;

namespace WildlifeCamera.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppInfoPage : BaseContentPage
    {
        public AppInfoPage()
        {
            InitializeComponent();

            // Affects pages pushed on top of this one, whose back button then shows no title text.
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
