using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The game: it owns the window, the graphics device and the content, builds the UI manager
    /// and the rendering context, shows the home page, and each frame reads the fingers (the mouse
    /// is one), updates the page and draws it.
    /// </summary>
    public class InfiniteRunwayGame : Game
    {
        readonly GraphicsDeviceManager graphics;

        public static InfiniteRunwayGame Instance { get; private set; }

        public InfiniteRunwayGame()
        {
            Instance = this;
            graphics = new GraphicsDeviceManager(this)
            {
                PreferredBackBufferWidth = UiDevice.Instance.ScreenWidth,
                PreferredBackBufferHeight = UiDevice.Instance.ScreenHeight,
            };
            Content = new InfiniteFlightContentManager(Services) { RootDirectory = "Content" };
            IsMouseVisible = true;
        }

        public RenderingContext RenderingContext { get; private set; }

        public UIManager UIManager { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();
            Settings.Load();
            new InfiniteFlightCloudService();
            PageBase.ContentCache = Content;
            RenderingContext = new RenderingContext(this);
            UIManager = new UIManager(GraphicsDevice);
            PageManager.ResetPage(new IntroPage());
        }

        protected override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            TouchPanelManager.Update(dt);
            PageManager.Update(dt);
            UIManager.Update(dt);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            RenderingContext.Begin();
            PageManager.Render(RenderingContext);
            UIManager.Render(RenderingContext);
            RenderingContext.End();
            base.Draw(gameTime);
        }
    }
}
