using Xamarin.Forms;

namespace WildlifeCamera.Views
{
    /// <summary>
    /// A toolbar item with IsVisible: hiding it takes it out of its page's ToolbarItems, showing
    /// it puts it back at its place. The change waits for the main loop, because the page sets its
    /// items' binding context while it walks ToolbarItems.
    /// </summary>
    public class CustomToolbarItem : ToolbarItem
    {
        #region Fields

        private Page _page;
        private int _index;

        #endregion

        #region Bindable Properties

        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(CustomToolbarItem), true, propertyChanged: (b, o, n) => Device.BeginInvokeOnMainThread(((CustomToolbarItem)b).Update));

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        #endregion

        #region Overrides

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent is Page page && page != _page)
            {
                _page = page;
                // A removed item no longer gets the page's binding context, so it follows the page here.
                _page.BindingContextChanged += (s, e) => SetInheritedBindingContext(this, _page.BindingContext);
                Device.BeginInvokeOnMainThread(Update);
            }
        }

        #endregion

        #region Private Methods

        private void Update()
        {
            if (_page == null)
                return;
            var items = _page.ToolbarItems;
            if (!IsVisible && items.Contains(this))
            {
                _index = items.IndexOf(this);
                items.Remove(this);
            }
            else if (IsVisible && !items.Contains(this))
            {
                items.Insert(System.Math.Min(_index, items.Count), this);
            }
        }

        #endregion
    }
}
