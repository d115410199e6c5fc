/*
 * One card of the notices list: a bold title, marked with an asterisk when the notice is pinned,
 * over its short message in small wrapped text, with a button on the right. Tapping the title
 * opens the notice's URL through UIKit, and the button shows the full message in a message box.
 */
using System;
using Alvatec.Framework;
using Foundation;
using Microsoft.Xna.Framework;
using UIKit;

namespace Alvatec.InfiniteRunway.UI
{
	public class NotamItemControl : Grid
    {
        Notam notam;

        /// <summary>
        /// The notice's title, which opens its address, its short message, and a button that
        /// shows the whole message.
        /// </summary>
        public NotamItemControl(Notam notam)
		{
            this.notam = notam;
            // Fixed at 84 pixels high, with a 34-pixel title row and the rest for the message; the
            // button column is 50 pixels wide.
            Height = 84;
            Margin = new Margin(4, 4);
            Background = UIResources.BackgroundColor2;
            ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 1f, true), new ColumnDefinition(50f, 0f) });
            RowDefinitions.AddRange(new[] { new RowDefinition(34f, 0f), new RowDefinition(0f, 1f) { HasStar = true } });
            var titleTextBlock = new TextBlock { Text = (notam.Pinned ? "* " : "") + notam.Title, Font = UIResources.BoldFont, VerticalTextAlignment = VerticalAlignment.Center, Margin = new Margin(6, 0) };
            titleTextBlock.Clicked += titleTextBlock_Clicked;
            var messageTextBlock = new TextBlock { Text = notam.ShortMessage, FontSize = UIResources.FontSizeSmall, Foreground = UIResources.InactiveForegroundColor, TextWrapping = Framework.Threading.TextWrapping.Wrap, Margin = new Margin(6, 0) };
            var optionsButton = new Button("...", false) { Margin = new Margin(4, 4) };
            optionsButton.ButtonClicked += optionsButton_ButtonClicked;
            AddChild(0, 0, titleTextBlock);
            AddChild(0, 1, messageTextBlock);
            AddChild(1, 0, optionsButton);
		}

		private void optionsButton_ButtonClicked(object sender, EventArgs e)
        {
            // Falls back to the short message when there is no full one.
            MessageBox.Show(notam.Message ?? notam.ShortMessage, notam.Title);
        }

        async void titleTextBlock_Clicked(object sender, EventArgs e)
        {
            // Tapping a notice without a URL does nothing.
            if (notam.URL != null)
                UIApplication.SharedApplication.OpenUrl(new NSUrl(notam.URL));
        }
    }
}
