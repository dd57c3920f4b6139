/*
 * Opens the system chooser for images and returns a task that completes when a stream is set on
 * MainActivity's pick-image completion source.
 */
using Android.Content;
using Android.OS;
using System.IO;
using System.Threading.Tasks;
using WildlifeCamera.Interfaces.Native;
using WildlifeCamera.Resources.Localization;

namespace WildlifeCamera.Droid.Helpers
{
    public class PicturePickerImplementation : IPicturePicker
    {
        public Task<Stream> GetImageStreamAsync()
        {
            Intent intent;
            // From KitKat on, ActionOpenDocument with CategoryOpenable offers only files that can
            // be opened as a stream; older versions use ActionGetContent.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
            {
                intent = new Intent(Intent.ActionOpenDocument);
                intent.AddCategory(Intent.CategoryOpenable);
            }
            else
            {
                intent = new Intent();
                intent.SetAction(Intent.ActionGetContent);
            }
            intent.SetType("image/*");

            MainActivity.Instance.StartActivityForResult(Intent.CreateChooser(intent, AppResources.SettingsDeviceInfos_Image_Picker_Title), 1000);

            // Each call replaces the completion source, so only the task from the latest call can
            // be completed.
            MainActivity.Instance.PickImageTaskCompletionSource = new TaskCompletionSource<Stream>();

            return MainActivity.Instance.PickImageTaskCompletionSource.Task;
        }
    }
}
