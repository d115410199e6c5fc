using System;
using System.Collections.Generic;
using Alvatec.Framework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
    public partial class DataGrid : ContainerControl
    {
        /// <summary>
        /// Columns are kept in the order AddColumn receives them; SetColumnText and
        /// SetColumnTextAlignment address them by that index.
        /// </summary>
        List<DataGridColumnDefinition> columns = new List<DataGridColumnDefinition>();
    
        protected Grid headerGrid;
        protected ListBox listBox;

        List<object> internalList;
        object _itemsSource;
        bool showHeader;
        int height;

        /// <summary>
        /// Both events start with an empty delegate, so raising them needs no null check even with
        /// no subscribers.
        /// </summary>
        public event EventHandler SelectedIndexChanged = delegate { };
    
        public event EventHandler<CellTappedEventArgs> CellTapped = delegate { };

        public ListBox ListBox
        {
            set { }
        }

        public object SelectedItem
        {
            set { }
        }

        public int HeaderHeight
        {
            set { }
        }

        public object ItemsSource
        {
            set { }
        }

        protected override void OnBoundsChanged()
        {
        }

        void RefreshHeaderState()
        {
        }

        protected virtual void UpdateSource()
        {
        }

        /// <summary>
        /// The list box starts at the grid's Bounds as they are at construction; the handlers are
        /// hooked before any row can render, so no row is drawn without listBox_RenderingItem.
        /// </summary>
        public DataGrid()
        {
            listBox = new ListBox(Bounds);
            listBox.RenderingItem += listBox_RenderingItem;
            listBox.SelectedIndexChanged += listBox_SelectedIndexChanged;
            listBox.Tapped += listBox_Tapped;
            // Both the inner list box and the grid are made touchable, so taps reach the list box
            // handlers as well as the grid itself.
            listBox.Touchable = true;
            IsTouchable = true;
        }

        void listBox_Tapped(object sender, System.EventArgs e)
        {
        }

        void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unlike the events above, CellRendering has no default handler and stays null until
        /// something subscribes.
        /// </summary>
        public event RenderingCellDelegate CellRendering;

        void listBox_RenderingItem(ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex)
        {
        }

        public void SetColumnText(int index, string str)
        {
        }

        public void SetColumnTextAlignment(int index, HorizontalAlignment alignment)
        {
        }

        public void AddColumn(DataGridColumnDefinition columnDefinition)
        {
        }

        public override void Render(RenderingContext context)
        {
        }

        public int SelectedIndex
        {
            set { }
        }
    
        internal void BringSelectedItemIntoView()
        {
        }

        public bool ShowHeader
        {
            set { }
        }
    }
}
