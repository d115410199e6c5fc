/*
 * Builds the credits page: a localized title, the wrapping credits text and a back button, all
 * stacked in the middle column of a grid.
 */
using System.Net.Http;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI;


namespace Alvatec.InfiniteRunway
{
    public class CreditsPage : PageBase
    {
       
        public CreditsPage()
        {
            var titleText = new TextBlock { Text = Localize("Credits"), FontSize = 32, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
            var creditsText = new TextBlock { Text = Strings.CreditsText, TextWrapping = Alvatec.Framework.Threading.TextWrapping.Wrap };
            var backButton = new Button(Strings.Back, false) { Margin = new Margin(200, 20) };
            backButton.ButtonClicked += (sender, e) => PageManager.GoBack();
            // Two outer columns, each with weight 1 and the star flag, flank a fixed 700-wide
            // middle column that holds every child.
            mainGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 1f, true), new ColumnDefinition(700f, 0f), new ColumnDefinition(0f, 1f, true) });
            // The title and the button get fixed 100-high rows, and the starred middle row takes
            // the rest for the credits text.
            mainGrid.RowDefinitions.AddRange(new[] { new RowDefinition(100f, 0f), new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(100f, 0f) });
            mainGrid.AddChild(1, 0, titleText);
            mainGrid.AddChild(1, 1, creditsText);
            mainGrid.AddChild(1, 2, backButton);
        }
    }
}
