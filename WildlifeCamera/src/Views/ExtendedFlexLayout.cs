/*
 * Turns each entry of ItemsSource into a view made from ItemTemplate and keeps the children in
 * step with the source. Replacing ItemsSource or ItemTemplate, or any change event from an
 * observable source, rebuilds every child. Changing Columns or a new allocated size only resizes
 * the existing children. Each child gets its own tap recognizer, bound back to this layout's
 * ItemTapCommand.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace WildlifeCamera.Views
{
    /// <summary>
    /// A FlexLayout that shows one ItemTemplate view per entry of ItemsSource, Columns square
    /// tiles per row. Tapping a tile runs ItemTapCommand with its item.
    /// </summary>
    public class ExtendedFlexLayout : FlexLayout
    {
        #region Bindable Properties

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ExtendedFlexLayout), null, propertyChanged: OnItemsSourceChanged);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ExtendedFlexLayout), null, propertyChanged: (b, o, n) => ((ExtendedFlexLayout)b).Build());
        public static readonly BindableProperty ItemTapCommandProperty = BindableProperty.Create(nameof(ItemTapCommand), typeof(ICommand), typeof(ExtendedFlexLayout), null);
        /// <summary>
        /// Changing Columns resizes the existing tiles without recreating them.
        /// </summary>
        public static readonly BindableProperty ColumnsProperty = BindableProperty.Create(nameof(Columns), typeof(int), typeof(ExtendedFlexLayout), 1, propertyChanged: (b, o, n) => ((ExtendedFlexLayout)b).SizeChildren());

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public ICommand ItemTapCommand
        {
            get { return (ICommand)GetValue(ItemTapCommandProperty); }
            set { SetValue(ItemTapCommandProperty, value); }
        }

        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        #endregion

        #region Overrides

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Sizes depend on Width, which is known only after layout, so tiles are resized
            // whenever the layout gets a new size.
            SizeChildren();
        }

        #endregion

        #region Private Methods

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var layout = (ExtendedFlexLayout)bindable;
            // Detaching from the old collection stops its later changes from rebuilding this
            // layout once it has been replaced.
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= layout.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += layout.OnCollectionChanged;
            layout.Build();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every change, whether an add, remove, move or reset, recreates all tiles rather than
            // only the affected ones.
            Build();
        }

        private void Build()
        {
            Children.Clear();
            // If either value is missing, the layout stays empty after the clear above.
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                // The template's root must be a View. A template whose root is a cell fails this
                // cast with an InvalidCastException.
                var view = (View)ItemTemplate.CreateContent();
                view.BindingContext = item;
                var tap = new TapGestureRecognizer { CommandParameter = item };
                // Binding to this layout's property, rather than copying its value, lets the tap
                // follow later changes of ItemTapCommand without a rebuild. The tapped item goes
                // to the command as CommandParameter.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(ItemTapCommand), source: this));
                view.GestureRecognizers.Add(tap);
                Children.Add(view);
            }
            // If Width is not known yet, SizeChildren returns early and OnSizeAllocated sizes
            // these tiles later.
            SizeChildren();
        }

        /// <summary>
        /// Square tiles of a Columns-th of the width, less the margin between them.
        /// </summary>
        private void SizeChildren()
        {
            // The Columns check keeps the division below from going by zero or a negative count.
            if (Width <= 0 || Columns < 1)
                return;
            double size = Width / Columns - 6;
            foreach (var child in Children)
            {
                child.WidthRequest = size;
                child.HeightRequest = size;
                // Thickness(0, 3) puts 3 units above and below each tile and none at the sides.
                // For example, a width of 360 with 3 columns gives 114-unit tiles.
                child.Margin = new Thickness(0, 3);
            }
        }

        #endregion
    }
}
