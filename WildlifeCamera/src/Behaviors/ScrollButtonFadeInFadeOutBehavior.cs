/*
 * Makes the attached view blink as soon as the behavior is attached, by fading its opacity to zero
 * and back on the UI thread for a fixed number of cycles.
 */
using System;
using Xamarin.Forms;

namespace WildlifeCamera.Behaviors
{
    public class ScrollButtonFadeInFadeOutBehavior : Behavior<View>
    {
        private bool _isAnimating = false;
        const int Repeats = 7;

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);

            if (_isAnimating) return;

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // The loop runs from 0 to Repeats inclusive, so it makes 8 cycles of a 1000 ms
                    // fade-out and a 1000 ms fade-in, about 16 seconds, and the view ends fully
                    // opaque.
                    for (int i = 0; i <= Repeats; i++)
                    {
                        await bindable.FadeTo(0.0, 1000);
                        await bindable.FadeTo(1.0, 1000);
                    }
                }
                finally
                {
                    _isAnimating = false;
                }
            });
        }

        protected override void OnDetachingFrom(View bindable)
        {
            base.OnDetachingFrom(bindable);
        }
    }
}
