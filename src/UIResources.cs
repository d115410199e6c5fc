using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;

namespace Alvatec.Framework
{
    /// <summary>
    /// The look shared by all pages: colours, fonts and text sizes.
    /// </summary>
    public static class UIResources
    {
        public static readonly Color TextForegroundColor = Color.White;
        public static readonly Color InactiveForegroundColor = new Color(120, 126, 134);
        public static readonly Color BackgroundColor2 = new Color(38, 46, 58, 230);
        public static readonly Color AccentColor = new Color(0, 122, 204);
        public static readonly Color WhiteTransparentColor = Color.White * 0.08f;
        public static readonly Color GreenButtonColor = new Color(76, 175, 80);
        public static readonly int NormalFont = FontHelper.CreateFont("Sans", 16);
    }
}

namespace Alvatec.Framework
{
    /// <summary>
    /// The look of the air traffic controller's pages.
    /// </summary>
    public static class AirTrafficControllerPageControl
    {
        public static readonly Color Background = new Color(20, 24, 30);
    }
}
