namespace Alvatec.InfiniteRunway.UI
{
    /// <summary>
    /// Tells of the Elite membership, which opens the live servers, before a solo flight is set up.
    /// </summary>
    public static class ElitePromotion
    {
        public static void ShowPromotion()
        {
            MessageBox.Show(Strings.ElitePromotionMessage, Strings.ElitePromotionTitle, MessageBoxButton.OK,
                result => PageManager.SetNextPage(new MenuPageBase("Solo", PlayMode.SinglePlayer)));
        }
    }

    /// <summary>
    /// Tells of live flying with other pilots before the multiplayer setup.
    /// </summary>
    public static class MultiplayerPromotion
    {
        public static void ShowPromotion()
        {
            MessageBox.Show(Strings.MultiplayerPromotionMessage, Strings.MultiplayerPromotionTitle, MessageBoxButton.OK,
                result => PageManager.SetNextPage(new MultiplayerMenuPage("Live", PlayMode.Multiplayer)));
        }
    }
}
