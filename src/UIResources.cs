using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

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
        public static readonly int NormalFont = FontHelper.CreateFont("Sans", 18);
        public static readonly Color AccentColor2 = new Color(255, 176, 32);
        public static readonly Color AlternatingColor = new Color(12, 12, 12, 12);
        public static readonly Color LineColor = new Color(150, 160, 175);
        /// <summary>
        /// Airports and facilities in lists: pink where a tower is, white elsewhere.
        /// </summary>
        public static readonly Color EntityColor = Color.White;
        public static readonly Color ToweredEntityColor = Color.LightPink;
        public static readonly Color PassColor = new Color(96, 200, 110);
        public static readonly Color FailColor = new Color(230, 72, 72);
        public static readonly int BoldFont = FontHelper.CreateFont("Sans Bold", 18);
        public static readonly float FontSizeSmall = 15;

        /// <summary>
        /// The icons of the ATC positions: ground, tower, approach, departure and center.
        /// </summary>
        public static Texture2D ATCGround { get { return PageBase.ContentCache.Load<Texture2D>("Textures/ATC/Ground"); } }
        public static Texture2D ATCTower { get { return PageBase.ContentCache.Load<Texture2D>("Textures/ATC/Tower"); } }
        public static Texture2D ATCApproach { get { return PageBase.ContentCache.Load<Texture2D>("Textures/ATC/Approach"); } }
        public static Texture2D ATCDeparture { get { return PageBase.ContentCache.Load<Texture2D>("Textures/ATC/Departure"); } }
        public static Texture2D ATCCenter { get { return PageBase.ContentCache.Load<Texture2D>("Textures/ATC/Center"); } }
        public static readonly Color TextForegroundColor2 = new Color(120, 200, 255);
        public static readonly Color EmptyColor = Color.Transparent;

        /// <summary>
        /// The frame pieces of a controls setup row, art from the content.
        /// </summary>
        public static Texture2D ConfigurationBorderSides { get { return PageBase.ContentCache.Load<Texture2D>("Textures/ConfigurationBorderSides"); } }
        public static Texture2D ConfigurationBorderTop { get { return PageBase.ContentCache.Load<Texture2D>("Textures/ConfigurationBorderTop"); } }
        public static Texture2D ConfigurationBorderBottom { get { return PageBase.ContentCache.Load<Texture2D>("Textures/ConfigurationBorderBottom"); } }
        public static Texture2D ConfigurationBorderRight { get { return PageBase.ContentCache.Load<Texture2D>("Textures/ConfigurationBorderRight"); } }
        public static readonly Color WhiteTransparentColor = Color.White * 0.08f;
        public static readonly Color GreenButtonColor = new Color(76, 175, 80);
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
