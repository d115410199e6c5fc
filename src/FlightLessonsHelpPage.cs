using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using InfiniteFlight;

namespace Alvatec.InfiniteRunway
{
	public class FlightLessonsHelpPage : PageBase
    {
        ListBox itemsListbox;

        Texture2D icon;
        int largeFont;
        int smallFont;

		public FlightLessonsHelpPage()
		{
			// Font sizes are device scaled from bases of 32 and 20.
			largeFont = UI.FontSize.Scale( 32 );
			smallFont = UI.FontSize.Scale( 20 );
			
			icon = UI.Image.ScaleMaintainingAspectRatio( GetGraphic(Paths.UI.Textures, "Lessons.png") );
			
			var content = new StringContent();
			// Items come from FlightLesson.Lessons; if the list is empty the list box shows its
			// "Error" text.
			content.Items = FlightLesson.Lessons;
			
			itemsListbox = new ListBox( DeviceSettings.ScreenRectangle );
			itemsListbox.EmptyText = "Error";
			itemsListbox.Populate( content );
			itemsListbox.RenderingItem += RenderingItem;
			// Snapping to items keeps a whole 160 pixel row in view after scrolling.
			itemsListbox.SnapTo = SnapTo.ToItems;
			itemsListbox.IsScrollable = true;
			itemsListbox.ItemHeight = 160;
			
			// Built last, after the list box is ready.
			CreatePage();
		}

		void CreatePage()
		{
		}

		void FlyTutorial (InfiniteFlightScript script)
		{
		}

        void RenderingItem(ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex)
        {
        }
	}
}
