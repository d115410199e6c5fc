/*
 * A pop-up menu of control rows: each ContextMenuItemEx shows its item's text on a button and,
 * when clicked, passes its item to its parent as data context. ContextMenuEx wraps a
 * ControlsListBox and raises ItemClicked on a tapped item; from Open on, it listens for the game
 * pausing and for modal dialog changes, either of which hides it, until Dispose detaches them.
 * Open sizes the menu at 48 pixels per item and at most 450 wide, and Render keeps it within its
 * parent's height.
 */
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway.UI
{
    public class ContextMenuItemEx : Grid
    {
        TextBlock infoTextBlock;

        public ContextMenuItemEx()
        {
            Button buttonControl = new Button();
            buttonControl.Background = UIResources.BackgroundColor2;
            // The button fills the item and takes the clicks; the text stack lies over it.
            AddChild(buttonControl);

            LayoutStack messageStack = new LayoutStack();
            messageStack.Orientation = StackLayoutOrientation.Horizontal;
            messageStack.Margin = new Margin(6, 6);
            AddChild(messageStack);

            infoTextBlock = new TextBlock();
            infoTextBlock.Margin = new Margin(0, 2, 0, 2);
            infoTextBlock.HorizontalAlignment = HorizontalAlignment.Stretch;
            infoTextBlock.TextAlignment = HorizontalAlignment.Center;
            infoTextBlock.VerticalTextAlignment = VerticalAlignment.Center;
            infoTextBlock.FontSize = UIResources.FontSizeSmall;
            messageStack.AddChild(infoTextBlock);

            buttonControl.Clicked += buttonControl_Clicked;
        }

        protected override void UpdateDataContext()
        {
            // The text shows the item's data context.
            infoTextBlock.DataContext = DataContext;
            base.UpdateDataContext();
        }

        private void buttonControl_Clicked(object sender, EventArgs e)
        {
            // Hands this item to the parent as its data context.
            Parent.DataContext = DataContext;
        }

        public override void Render(RenderingContext context)
        {
            // 36 pixels per item, set again on every Render.
            Height = 36;
            base.Render(context);
        }
    }

    public class ContextMenuEx : Grid
    {
        public event EventHandler ItemClicked;
        ControlsListBox itemsListBox;
        /// <summary>
        /// Static, so shared by all menus; its first slot serves as the list box's item template.
        /// </summary>
        static ContextMenuItemEx[] ContextMenuItemCache = new ContextMenuItemEx[128];
        IEnumerable<object> itemsSource;

		public IEnumerable<object> ItemsSource
        {
            set
            {
                // A new source replaces the list box's items; the same source again changes
                // nothing.
                if (itemsSource != value)
                {
                    itemsSource = value;
                    itemsListBox.ItemsSource = itemsSource;
                }
            }
            get
            {
                return itemsSource;
            }
        }

        object selectedItem;

		public object SelectedItem
        {
            set
            {
                // Passes the selection, null included, to the list box; the same item again
                // changes nothing.
                if (selectedItem != value)
                {
                    selectedItem = value;

                    if (selectedItem != null)
                    {
                        itemsListBox.SelectedItem = selectedItem;
                    }
                    else
                    {
                        itemsListBox.SelectedItem = null;
                    }
                }
            }
            get
            {
                return selectedItem;
            }
        }

        public ContextMenuEx()
        {
            Background = UIResources.BackgroundColor2;

            itemsListBox = new ControlsListBox();
            itemsListBox.ItemTemplate = ContextMenuItemCache[0];
            itemsListBox.Margin = new Margin(4, 4);
            // A tap on any item raises ItemClicked, with the menu as sender.
            itemsListBox.ItemTapped += (s, o) => {
                if (ItemClicked != null)
                {
                    ItemClicked(this, EventArgs.Empty);
                }
            };
            AddChild(itemsListBox);
        }

        private void Instance_Paused(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Detaches the handlers that Open attached.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            InfiniteRunwayCore.Instance.Paused -= Instance_Paused;
            UIManager.Instance.ModalDialogChanged -= UIManager_ModalDialogChanged;
        }

        private void UIManager_ModalDialogChanged(object sender, EventArgs e)
        {
            // Closes unless the new modal dialog is a list box.
            if (!(UIManager.Instance.ModalDialog is ListBox))
            {
                Close();
            }
        }

        /// <summary>
        /// Only hides the menu; the handlers stay attached until Dispose.
        /// </summary>
        public void Close()
        {
            IsVisible = false;
        }

        internal void Open(Vector2 position)
        {
            // The limit here is 450 wide from X 0, so the menu is always 450 wide; five items make
            // it 240 high.
            Open(position, new Rectangle(0, 0, 450, 48 * ItemsSource.Count()));
        }

        internal void Open(Vector2 position, Rectangle maxBounds)
        {
            InfiniteRunwayCore.Instance.Paused += Instance_Paused;
            UIManager.Instance.ModalDialogChanged += UIManager_ModalDialogChanged;

            // The width is 450, or the limit's Width minus its X when that is less: a limit 300
            // wide from X 0 gives 300.
            Bounds = new Rectangle((int)position.X, (int)position.Y, (maxBounds.Width - maxBounds.X < 450) ? (maxBounds.Width - maxBounds.X) : 450, (48 * ItemsSource.Count()));
            IsVisible = true;
        }

        private void control_Clicked(object sender, EventArgs e)
        {
            if (ItemClicked != null)
            {
                ItemClicked(this, EventArgs.Empty);
            }
        }

        public override void Render(RenderingContext context)
        {
            // Kept within the parent each frame: never taller than the parent, and moved up when
            // its bottom passes the parent's. With a parent 600 high, a menu at Y 500 and 240 high
            // moves to Y 360; one at Y 700 first becomes 600 high, then moves to Y 0.
            if (Height > Parent.Height)
            {
                Height = Parent.Height;
            }

            if (Bounds.Y > Parent.Height)
            {
                Height = Parent.Height;
            }

            if (Bounds.Bottom > Parent.Height)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y - (int)((Bounds.Y + Height) - Parent.Height), Bounds.Width, Bounds.Height);
            }

            base.Render(context);
        }
    }
}
