/*
 * A grid for picking a map item, with an ItemClicked event, an items source, a selected item, and
 * two Open overloads, the second of which takes a rectangle as well as the screen position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Framework;
using System.Collections.Generic;

namespace Alvatec.InfiniteRunway.UI
{
	public class MapItemSelectorControl : Grid
    {
        private ControlsListBox itemsListBox;
        private IEnumerable<object> itemsSource;
        private object selectedItem;

        public event System.EventHandler ItemClicked;

        public IEnumerable<object> ItemsSource
        {
            set
            { }
        }

        public object SelectedItem
        {
            set
            { }
        }

        public MapItemSelectorControl() { }

        private void Instance_Paused(object sender, System.EventArgs e)
        { }

        public override void Dispose()
		{
		}

		private void UIManager_ModalDialogChanged(object sender, System.EventArgs e)
        { }

        public void Close()
        { }

        internal void Open(Vector2 position)
        {
        }

        internal void Open(Vector2 position, Rectangle maxBounds)
		{
		}

		private void control_FlightPlanItemAdded(object sender, System.EventArgs e)
		{
		}

		private void control_DirectToButtonClicked(object sender, System.EventArgs e)
		{
		}
        
        private void control_Clicked(object sender, System.EventArgs e)
        { }

        public override void Render(RenderingContext context)
        { }
    }
}
