/*
 * Builds a centred message page for a user without an active subscription. The text depends on
 * usingPlatformPayment. A Subscribe button that opens ConnectionPage's purchase options appears
 * only in that case, and Back returns to IntroPage. Both buttons replace the page through
 * ResetPage.
 */
using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The ways to subscribe for a signed-in user whose account has no active subscription.
    /// </summary>
    public class ExternalSubscriptionOptionsPage : PageBase
    {
        bool usingPlatformPayment;

        public ExternalSubscriptionOptionsPage(bool usingPlatformPayment)
        {
            this.usingPlatformPayment = usingPlatformPayment;
            var messageTextBlock = new TextBlock { Text = usingPlatformPayment ? Strings.NoActiveSubscription : Strings.SubscribeElsewhere, TextWrapping = Alvatec.Framework.Threading.TextWrapping.Wrap, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
            var subscribeButton = new Button(Strings.Subscribe, true) { Margin = new Margin(0, 12) };
            subscribeButton.ButtonClicked += (sender, e) => PageManager.ResetPage(new ConnectionPage(ConnectionPage.PurchaseOptions));
            subscribeButton.IsVisible = usingPlatformPayment;
            var homeButton = new Button(Strings.Back, false) { Margin = new Margin(200, 20) };
            homeButton.ButtonClicked += (sender, e) => PageManager.ResetPage(new IntroPage());
            // Two star columns around a middle column 600 wide centre the content; the message
            // takes the remaining height above the two fixed button rows.
            mainGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 1f, true), new ColumnDefinition(600f, 0f), new ColumnDefinition(0f, 1f, true) });
            mainGrid.RowDefinitions.AddRange(new[] { new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(90f, 0f), new RowDefinition(100f, 0f) });
            mainGrid.AddChild(1, 0, messageTextBlock);
            mainGrid.AddChild(1, 1, subscribeButton);
            mainGrid.AddChild(1, 2, homeButton);
        }
    }
}
