/*
 * A page listing the flight lessons; tapping one makes its script the game's script and opens a
 * loading page for a single-player flight. The constructor fills a full-screen list box with the
 * lessons. CreatePage then insets the list, wires the tap and adds the list and Back to the main
 * grid.
 */
using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using InfiniteFlight;
using Alvatec.InfiniteRunway.UI;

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
			largeFont = (int)UiDevice.Instance.GetPixels( 32 );
			smallFont = (int)UiDevice.Instance.GetPixels( 20 );
			
			// The icon is loaded only when a content cache exists; without it the rows draw no
			// icon.
			icon = ContentCache?.Load<Texture2D>( "Textures/Lessons" );
			
			var content = new StringContent();
			content.Items = FlightLesson.Lessons;
			
			// Starts full-screen; the margin set in CreatePage insets it later.
			itemsListbox = new ListBox( new Rectangle( 0, 0, UiDevice.Instance.ScreenWidth, UiDevice.Instance.ScreenHeight ) );
			itemsListbox.EmptyText = "Error";
			itemsListbox.Populate( content );
			itemsListbox.RenderingItem += RenderingItem;
			itemsListbox.SnapTo = SnapTo.ToItems;
			itemsListbox.IsScrollable = true;
			// 160-pixel rows; the icon is a square of the row height minus 20, so 140 pixels.
			itemsListbox.ItemHeight = 160;
			
			CreatePage();
		}

		/// <summary>
		/// The list over the page, Back at its bottom; a lesson tapped is flown.
		/// </summary>
		void CreatePage()
		{
			itemsListbox.Margin = new Margin( 20, 20, 20, 120 );
			// A tap that leaves no lesson selected does nothing.
			itemsListbox.Tapped += delegate
			{
				var lesson = itemsListbox.SelectedItem as FlightLesson;
				if (lesson != null)
					FlyTutorial( lesson.CreateScript() );
			};
			var backButton = new Button( Strings.Back, false ) { Width = 150, Height = 75, Margin = new Margin( 20, 20 ), HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Bottom };
			backButton.ButtonClicked += ( sender, e ) => PageManager.GoBack();
			mainGrid.AddChild( itemsListbox );
			mainGrid.AddChild( backButton );
		}

		/// <summary>
		/// A solo flight in the aircraft set up last that flies the lesson.
		/// </summary>
		void FlyTutorial (InfiniteFlightScript script)
		{
			InfiniteRunwayGame.Script = script;
			PageManager.SetNextPage( new LoadingPage( PlayMode.SinglePlayer, Langulus.GetSituationForEdit() ) );
		}

		/// <summary>
		/// Each row: the icon, the lesson's name and under it what it teaches.
		/// </summary>
        void RenderingItem(ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex)
        {
			var lesson = (FlightLesson)item;
			var iconBounds = new Rectangle( bounds.X + 10, bounds.Y + 10, bounds.Height - 20, bounds.Height - 20 );
			if (icon != null)
				context.Draw( icon, iconBounds, Color.White );
			// The text area starts 20 pixels right of the icon and takes the top half of the row;
			// offsetting it by its own height gives the bottom half for the description.
			var text = new Rectangle( iconBounds.Right + 20, bounds.Y, bounds.Right - iconBounds.Right - 30, bounds.Height / 2 );
			context.DrawString( list.Font, largeFont, lesson.Name, text, HorizontalAlignment.Left, VerticalAlignment.Bottom, Trimming.CharacterEllipsis, true, foreground );
			text.Offset( 0, text.Height );
			context.DrawString( list.Font, smallFont, lesson.Description, text, HorizontalAlignment.Left, VerticalAlignment.Top, Trimming.CharacterEllipsis, true, UIResources.InactiveForegroundColor );
        }
	}
}
