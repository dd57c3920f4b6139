/*
 * Reports the scroll state of a ScrollView to a bindable command as a bool. After any property
 * change it sends whether the content is taller than the view, and on each scroll whether the view
 * is still more than 32 units from the bottom. The host's binding context is copied onto the
 * behavior so the command binding resolves. The handlers are added on attach and removed on
 * detach, and the command runs only when it is set and CanExecute accepts the value.
 */
using System;
using Xamarin.Forms;

namespace WildlifeCamera.Helper
{
    public class ScrollHelper : Behavior<ScrollView>
    {
        public static readonly BindableProperty ScrolledCommandProperty = BindableProperty.Create(nameof(ScrolledCommand), typeof(Command), typeof(ScrollHelper));

        public Command ScrolledCommand
        {
            get { return (Command)GetValue(ScrolledCommandProperty); }
            set { SetValue(ScrolledCommandProperty, value); }
        }

        protected override void OnAttachedTo(ScrollView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.BindingContextChanged += OnBindingContextChanged;
            bindable.Scrolled += OnScrollViewScrolled;
            bindable.PropertyChanged += OnScrollViewPropertyChanged;
        }

        protected override void OnDetachingFrom(ScrollView bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            bindable.Scrolled -= OnScrollViewScrolled;
            bindable.PropertyChanged -= OnScrollViewPropertyChanged;
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            // Behaviors do not take on their host's BindingContext in Xamarin.Forms, so it is
            // copied here each time the ScrollView's context changes.
            BindingContext = ((BindableObject)sender).BindingContext;
        }

        void OnScrollViewPropertyChanged(object sender, EventArgs e)
        {
            ScrollView scrollView = sender as ScrollView;

            bool canScroll = scrollView.ContentSize.Height > scrollView.Height;
            if (ScrolledCommand != null && ScrolledCommand.CanExecute(canScroll))
                ScrolledCommand.Execute(canScroll);
        }

        void OnScrollViewScrolled(object sender, ScrolledEventArgs e)
        {
            ScrollView scrollView = sender as ScrollView;

            double maxY = scrollView.ContentSize.Height - scrollView.Height;
            double bottomMargin = 32;

            // With content 2000 high in an 800 view, maxY is 1200, so notAtBottom is true up to
            // ScrollY 1168 and false beyond it. Content shorter than the view gives a negative
            // maxY, so the value is false at ScrollY 0.
            bool notAtBottom = e.ScrollY + bottomMargin <= maxY;
            if (ScrolledCommand != null && ScrolledCommand.CanExecute(notAtBottom))
                ScrolledCommand.Execute(notAtBottom);
        }
    }
}
