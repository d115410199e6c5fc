/*
 * ShowMessage must run before the box is of use: it sets the texts and link addresses, the bound
 * control and the modal dialog, and attaches the finger-press handler that Dispose removes. From
 * then on Update keeps the box on the bound control's bounds, and OnBoundsChanged reshapes them to
 * a fixed width that fits the screen.
 */
using System;
using Alvatec.Framework;
using Microsoft.Xna.Framework;
using Alvatec.InfiniteRunway.Cloud;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Help pop-up placed over the control it explains: the item's title and text, and links to
    /// its Wikipedia entry and knowledge base page when it has them. It is the modal dialog while
    /// shown, so a press outside it closes it.
    /// </summary>
    public class HelpMessageBox : Canvas
    {
        TextBlock wikipediaLinkTextBlock;
        TextBlock contentTextBlock;
        TextBlock kblinkTextBlock;

        UIControl boundUIControl;
		public UIControl BoundControl { set { boundUIControl = value; } get { return boundUIControl; } }

        string wikipediaUrl;
        string knowledgeBaseUrl;

        public HelpMessageBox()
        {
            // Alpha 245 of 255, so the background is nearly opaque.
            BackgroundColor = new Color(24, 30, 40, 245);
            contentTextBlock = new TextBlock { TextWrapping = Alvatec.Framework.Threading.TextWrapping.Wrap, FitToContent = true, Margin = new Margin(14, 12, 14, 84) };
            wikipediaLinkTextBlock = new TextBlock { Foreground = UIResources.AccentColor, Height = 30, VerticalAlignment = VerticalAlignment.Bottom, Margin = new Margin(14, 0, 14, 44) };
            kblinkTextBlock = new TextBlock { Foreground = UIResources.AccentColor, Height = 30, VerticalAlignment = VerticalAlignment.Bottom, Margin = new Margin(14, 0, 14, 10) };
            // A link without an address shows no text and opens nothing.
            wikipediaLinkTextBlock.Clicked += (s, e) => { if (!string.IsNullOrEmpty(wikipediaUrl)) OpenURL(wikipediaUrl); };
            kblinkTextBlock.Clicked += (s, e) => { if (!string.IsNullOrEmpty(knowledgeBaseUrl)) OpenURL(knowledgeBaseUrl); };
            AddChild(contentTextBlock);
            AddChild(wikipediaLinkTextBlock);
            AddChild(kblinkTextBlock);
        }

        public override void Dispose()
        {
            base.Dispose();
            UIManager.Instance.FingerPressed -= UIManager_FingerPressed;
        }

        /// <summary>
        /// A finger press while another control is the modal dialog closes the box; presses while
        /// the box itself is modal leave it open.
        /// </summary>
        private void UIManager_FingerPressed(object sender, TouchActionEventArgs e)
        {
            if (UIManager.Instance.ModalDialog != this)
            {
                Close();
            }
        }

        private static void OpenURL(string url)
        {
            new WebBrowserTask { Uri = new Uri(url) }.Show();
        }

        public void ShowMessage(HelpItem item, UIControl control)
        {
            contentTextBlock.Text = string.IsNullOrEmpty(item.Title) ? item.Text : item.Title + "\n\n" + item.Text;
            // An empty entry stays empty, and an address starting with http is used as is; any
            // other entry is taken as a Wikipedia title, escaped and appended to the English
            // Wikipedia article address, so Angle of attack ends in Angle%20of%20attack.
            wikipediaUrl = string.IsNullOrEmpty(item.WikipediaEntry) || item.WikipediaEntry.StartsWith("http") ? item.WikipediaEntry : "https://en.wikipedia.org/wiki/" + Uri.EscapeDataString(item.WikipediaEntry);
            knowledgeBaseUrl = item.KnowledgeBaseUrl;
            // The link shows the entry as given, not the built address.
            wikipediaLinkTextBlock.Text = string.IsNullOrEmpty(wikipediaUrl) ? string.Empty : "Wikipedia: " + item.WikipediaEntry;
            kblinkTextBlock.Text = string.IsNullOrEmpty(knowledgeBaseUrl) ? string.Empty : "Knowledge base";
            BoundControl = control;
            IsVisible = true;
            // Removed before being added, so repeated calls keep a single subscription.
            UIManager.Instance.FingerPressed -= UIManager_FingerPressed;
            UIManager.Instance.FingerPressed += UIManager_FingerPressed;
            UIManager.Instance.ModalDialog = this;
        }

        /// <summary>
        /// Runs whenever the bounds change, including when Update copies the bound control's
        /// bounds.
        /// </summary>
        protected override void OnBoundsChanged()
        {
            base.OnBoundsChanged();

            if (BoundControl != null)
            {
                // Fixed width of 500, moved left where it would pass the screen's right edge; the
                // height follows the content text.
                int x = Math.Max(0, Math.Min(Bounds.X, UiDevice.Instance.ScreenWidth - 500));
                // On a 1280 pixel wide screen, an X of 900 becomes 780; on a screen narrower than
                // 500 pixels, X becomes 0.
                Bounds = new Rectangle(x, Bounds.Y, 500, (int)contentTextBlock.Height);
            }
        }

        public override void Update(float p)
        {
            base.Update(p);

            // Follows the bound control: whenever the bounds differ from it they are copied, and
            // OnBoundsChanged then reshapes them.
            if (BoundControl != null && !Equals(Bounds, BoundControl.Bounds))
            {
                Bounds = BoundControl.Bounds;
            }
        }

        public override void Render(RenderingContext context)
        {
            base.Render(context);
        }
    }
}
