using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Says what the program sends and to whom; Back returns to the page before.
    /// </summary>
    public class TransparencyPage : PageBase
    {
        public TransparencyPage()
        {
            var text = new TextBlock { Text = Strings.TransparencyText, TextWrapping = Alvatec.Framework.Threading.TextWrapping.Wrap, Margin = new Margin(40, 40, 40, 120) };
            var backButton = new Button(Strings.Back, false) { Width = 150, Height = 75, Margin = new Margin(20, 20), HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Bottom };
            backButton.ButtonClicked += (sender, e) => PageManager.GoBack();
            mainGrid.AddChild(text);
            mainGrid.AddChild(backButton);
        }
    }
}
