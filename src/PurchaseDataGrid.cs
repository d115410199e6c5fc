/*
 * Lists the purchase manager's available products in a two-column grid: the name, then a purchase
 * button. UpdateSource refills the rows. The cell-rendering handler draws the name in column 0.
 * For any other column it renders a button kept per row item, so the button persists between
 * frames. Selection changes from the base grid are re-raised through this class's own event.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Alvatec.InfiniteRunway.Core;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Utils;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
    public class PurchaseDataGrid : DataGrid
    {
        /// <summary>
        /// A button is created on the first render of its row and looked up by the row item
        /// afterwards.
        /// </summary>
        private Dictionary<object, PurchaseButton> buttonsByInstance;

        /// <summary>
        /// The empty delegate lets OnSelectedIndexChanged invoke the event when nobody has
        /// subscribed.
        /// </summary>
        private event EventHandler selectedIndexChanged = delegate { };

        /// <summary>
        /// Hides the base event; handlers receive this grid as the sender.
        /// </summary>
        public new event EventHandler SelectedIndexChanged
        {
            add
            {
                selectedIndexChanged += value;
            }
            remove
            {
                selectedIndexChanged -= value;
            }
        }

        public int ItemHeight
        {
            set
            {
                RowHeight = value;
            }
        }

        /// <summary>
        /// The rows: the products, each with its name and its purchase button showing the price.
        /// </summary>
        private List<object> Instances
        {
            get { return listBox.Items; }
        }

        /// <summary>
        /// A column for the product's name and one for its button.
        /// </summary>
        public PurchaseDataGrid()
        {
            buttonsByInstance = new Dictionary<object, PurchaseButton>();
            // Star widths of 2 and 1 give the name two thirds of the width and the button one
            // third.
            Columns.Add(new DataGridColumnDefinition { Header = Strings.Get("Product"), Percentage = 2, HasStar = true });
            Columns.Add(new DataGridColumnDefinition { Header = Strings.Get("Price"), Percentage = 1, HasStar = true });
            CellRendering += PurchaseDataGrid_CellRendering;
            base.SelectedIndexChanged += OnSelectedIndexChanged;
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            selectedIndexChanged(this, e);
        }

        public override void Render(RenderingContext context)
        {
            base.Render(context);
        }

        private void PurchaseDataGrid_CellRendering(DataGrid grid, RenderingContext context, object item, string value, DataGridColumnDefinition column, Rectangle rowBounds, int columnIndex, Rectangle cellBounds, Color foreground)
        {
            // UpdateSource fills the rows from AvailableProducts; any other item type makes this
            // cast throw.
            var product = (Product)item;
            if (columnIndex == 0)
            {
                context.DrawString(ListBox.Font, ListBox.FontSize, product.OfficialName, cellBounds, HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
                return;
            }
            PurchaseButton button;
            if (!buttonsByInstance.TryGetValue(item, out button))
            {
                // The price text is set only when the button is created.
                button = new PurchaseButton { Text = product.OfficialPrice };
                buttonsByInstance[item] = button;
            }
            // Bounds are set on every render, so the button follows its cell as rows move.
            button.Bounds = cellBounds;
            button.Render(context);
        }

        protected override void UpdateSource()
        {
            Instances.Clear();
            Instances.AddRange(PurchaseManager.CurrentManager.AvailableProducts);
        }
    }
}
