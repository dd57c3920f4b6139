/*
 * Native click listener that toggles the IsChecked value of the CustomCheckBox it was built with,
 * so each tap on the attached view flips the box.
 */
using Android.Runtime;
using Android.Views;
using System;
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
            // The checkbox is kept and toggled on every later click.
            _checkBox = checkBox;
        }

        #endregion

        #region IOnClickListener

        public void OnClick(View v)
        {
            _checkBox.IsChecked = !_checkBox.IsChecked;
        }

        #endregion
    }
}
