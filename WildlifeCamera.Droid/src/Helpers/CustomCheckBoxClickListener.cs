using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using WildlifeCamera.Droid.Renderers;
using WildlifeCamera.Views;

namespace WildlifeCamera.Droid.Helpers
{
    public class CustomCheckBoxClickListener : Java.Lang.Object, View.IOnClickListener
    {
        #region Fields

        private Views.CustomCheckBox _checkBox;

        #endregion

        #region Constructors

        public CustomCheckBoxClickListener(Views.CustomCheckBox checkBox)
            : base()
        {
            _checkBox = checkBox;
        }

        #endregion

        #region IOnClickListerner

        /// <summary>
        /// Flips the bound Forms checkbox directly, so every tap toggles its bindable IsChecked.
        /// </summary>
        public void OnClick(View v)
        {
            _checkBox.IsChecked = !_checkBox.IsChecked;
        }

        #endregion
    }
}
