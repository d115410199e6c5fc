using System;
using System.Collections;
using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;

namespace Alvatec.Framework
{
    /// <summary>
    /// A scrolling list of controls, one per item of ItemsSource: a new control of the
    /// ItemTemplate's type with the item as its data context, or a line of text without a
    /// template. A tap on an item's control selects the item and raises ItemTapped; an item control
    /// may also choose its item by setting the list's DataContext to it.
    /// </summary>
    public class ControlsListBox : ScrollViewer
    {
        IEnumerable itemsSource;
        object selectedItem;

        public event EventHandler ItemTapped = delegate { };

        public UIControl ItemTemplate { get; set; }

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                foreach (UIControl child in Children.ToArray())
                {
                    RemoveChild(child);
                    child.Dispose();
                }
                if (value == null)
                    return;
                foreach (object item in value)
                {
                    UIControl control = ItemTemplate != null
                        ? (UIControl)Activator.CreateInstance(ItemTemplate.GetType())
                        : new TextBlock { Text = item == null ? string.Empty : item.ToString(), Height = 46, VerticalTextAlignment = VerticalAlignment.Center, Margin = new Margin(8, 0) };
                    control.DataContext = item;
                    object tapped = item;
                    control.Tapped += (s, e) => Choose(tapped);
                    AddChild(control);
                }
            }
        }

        public object SelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = value; }
        }

        void Choose(object item)
        {
            selectedItem = item;
            ItemTapped(this, EventArgs.Empty);
        }

        protected override void UpdateDataContext()
        {
            base.UpdateDataContext();
            if (DataContext != null)
                Choose(DataContext);
        }

        public override void Render(RenderingContext context)
        {
            foreach (UIControl child in Children)
            {
                if (selectedItem != null && Equals(child.DataContext, selectedItem) && child.IsVisible)
                    context.DrawRectangle(Rectangle.Intersect(child.Bounds, Bounds), UIResources.AccentColor);
            }
            base.Render(context);
        }
    }
}
