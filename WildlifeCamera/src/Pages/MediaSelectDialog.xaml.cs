using WildlifeCamera.ViewModels;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaSelectDialog : BasePopupPage
    {
        /// <summary>
        /// Binds the select buttons to the media page's own view model, so a choice changes the
        /// selection of the page below; the view model closes the dialog afterwards.
        /// </summary>
        public MediaSelectDialog(MediaViewModel vm)
        {
            InitializeComponent();
            BindingContext = vm;
        }
    }
}
