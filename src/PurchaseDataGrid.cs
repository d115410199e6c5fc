using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Alvatec.InfiniteRunway.Core;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Product list where each row carries a PurchaseButton.
    /// </summary>
    public class PurchaseDataGrid : DataGrid
    {
        /// <summary>
        /// Buttons are kept per product instance so a row reuses its button between frames.
        /// </summary>
        private Dictionary<object, PurchaseButton> buttonsByInstance;

        public event EventHandler SelectedIndexChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        public int ItemHeight
        {
            set
            {
            }
        }

        public PurchaseDataGrid()
        {
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
        }

        public override void Render(RenderingContext context)
        {
        }

        private void PurchaseDataGrid_CellRendering(DataGrid grid, RenderingContext context, object item, string value, DataGridColumnDefinition column, Rectangle rowBounds, int columnIndex, Rectangle cellBounds, Color foreground)
        {
        }

        /// <summary>
        /// The grid always reflects PurchaseManager's current product list; this rebuilds it from
        /// scratch.
        /// </summary>
        protected override void UpdateSource()
        {
            Instances.Clear();
            Instances.AddRange(PurchaseManager.CurrentManager.AvailableProducts);
        }
    }
}
