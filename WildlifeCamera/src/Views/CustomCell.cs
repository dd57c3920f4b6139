/*
 * Shows database thumbnails in a list cell whose view is an AbsoluteLayout, choosing a
 * single-image or three-slot layout from the exact runtime type of the binding context. Each time
 * the context changes, every affected CachedImage source is cleared before being set, so a reused
 * cell does not keep showing the previous item's picture. The new source is a thumbnail source
 * keyed by the file info Id.
 */
using FFImageLoading.Forms;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using Xamarin.Forms;

namespace WildlifeCamera.Views
{
    public class CustomCell : ViewCell
    {
        public CustomCell()
        {
        }

        protected override void OnBindingContextChanged()
        {
            // The exact type comparison means subclasses of either model match neither branch, and
            // the cell's images are left untouched.
            if (BindingContext?.GetType() == typeof(SelectableFileInfo))
                HandleCellSingle();
            else if (BindingContext?.GetType() == typeof(SelectableFileInfoMultiple))
                HandleCellMultiple();
            base.OnBindingContextChanged();
        }

        private void HandleCellSingle()
        {
            SelectableFileInfo bc = BindingContext as SelectableFileInfo;
            var abslayout = View as AbsoluteLayout;
            // Only the first CachedImage among the direct children is updated. View is expected to
            // be an AbsoluteLayout.
            foreach (var c in abslayout.Children)
            {
                if (c.GetType() == typeof(CachedImage))
                {
                    (c as CachedImage).Source = null;
                    if (bc == null)
                    {
                        break;
                    }
                    (c as CachedImage).Source = new DatabaseFileInfoThumbnailImageSource()
                    {
                        FileInfoId = bc.Data.Id
                    };
                    break;
                }
            }
        }

        private void HandleCellMultiple()
        {
            SelectableFileInfoMultiple bc = BindingContext as SelectableFileInfoMultiple;
            var abslayout = View as AbsoluteLayout;
            int i = 0;
            int fileInfoId = -1;
            // Each direct child is a slot layout, and i counts slots: slot 0 shows Item1, slot 1
            // shows Item2 and slot 2 shows Item3. A null item leaves that slot's image cleared,
            // and any slot past the third stays cleared.
            foreach (var slot in abslayout.Children)
            {
                foreach (var c in (slot as AbsoluteLayout).Children)
                {
                    if (c.GetType() == typeof(CachedImage))
                    {
                        (c as CachedImage).Source = null;
                        if (bc == null)
                        {
                            return;
                        }
                        if (i == 0 && bc.Item1 != null) fileInfoId = bc.Item1.Data.Id;
                        else if (i == 1 && bc.Item2 != null) fileInfoId = bc.Item2.Data.Id;
                        else if (i == 2 && bc.Item3 != null) fileInfoId = bc.Item3.Data.Id;
                        else continue;
                        (c as CachedImage).Source = new DatabaseFileInfoThumbnailImageSource()
                        {
                            FileInfoId = fileInfoId
                        };
                    }
                }
                i++;
            }
        }
    }
}
