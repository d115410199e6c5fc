using System.Linq;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.Core.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Newtonsoft.Json;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The game: it owns the window, the graphics device and the content, builds the UI manager
    /// and the rendering context, shows the home page, and each frame reads the fingers (the mouse
    /// is one), updates the page and draws it.
    /// </summary>
    public partial class InfiniteRunwayGame : Game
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

        /// <summary>
        /// An exited game is the program's game no more.
        /// </summary>
        protected override void OnExiting(object sender, ExitingEventArgs args)
        {
            Instance = null;
            base.OnExiting(sender, args);
        }

        public RenderingContext RenderingContext { get; private set; }

        public UIManager UIManager { get; private set; }

        /// <summary>
        /// The situation a flight starts from when none was set up before.
        /// </summary>
        public Situation Situation { get; set; } = new Situation();

        string temporaryMessage;
        float temporaryMessageTime;

        /// <summary>
        /// Shows a message over the page for a few seconds.
        /// </summary>
        public void DisplayTemporaryMessage(string message)
        {
            temporaryMessage = message;
            temporaryMessageTime = 3;
        }

        /// <summary>
        /// Starts a solo flight from the situation the setup menu kept under this persistency string.
        /// </summary>
        public void LoadAppState(string persistencyString)
        {
            var situation = new StateManager().States.FirstOrDefault();
            if (LocalSettings.Instance.SituationPersistencyString != persistencyString || situation == null)
                return;
            PageManager.SetNextPage(new LoadingPage(PlayMode.SinglePlayer, situation));
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Continuations asked to run on the game's context (the store's restore) find one.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Threading.SynchronizationContext());
            Settings.Load();
            StartApiServer();
            new InfiniteFlightCloudService();
            PageBase.ContentCache = Content;
            RenderingContext = new RenderingContext(this);
            UIManager = new UIManager(GraphicsDevice);
            Window.TextInput += (sender, e) => TextBlock.Type(e.Character);
            PageManager.ResetPage(new IntroPage());
            _ = InfiniteFlightCloudService.CheckSystemState();
            DailySplashscreenDownloader.DownloadFile();
        }

        /// <summary>
        /// The API for outside programs (InfiniteRunwayServer); a second copy of the program finds
        /// its ports taken and goes on without it.
        /// </summary>
        static void StartApiServer()
        {
            var server = new InfiniteRunwayServer();
            try
            {
                server.Start();
                InfiniteRunwayServer.Instance = server;
            }
            catch (System.Net.Sockets.SocketException e)
            {
                server.Dispose();
                Logger.Log("API server not started: " + e.Message);
            }
        }

        protected override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            TouchPanelManager.Update(dt);
            PageManager.Update(dt);
            UIManager.Update(dt);
            temporaryMessageTime -= dt;
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            RenderingContext.Begin();
            PageManager.Render(RenderingContext);
            UIManager.Render(RenderingContext);
            RenderingContext.Highlight.Render(RenderingContext, gameTime.TotalGameTime.TotalSeconds);
            if (temporaryMessageTime > 0)
            {
                var bounds = new Rectangle(0, UiDevice.Instance.ScreenHeight - 80, UiDevice.Instance.ScreenWidth, 60);
                RenderingContext.DrawRectangle(bounds, new Color(0, 0, 0, 200));
                RenderingContext.DrawString(0, temporaryMessage, bounds, HorizontalAlignment.Center, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, Color.White);
            }
            RenderingContext.End();
            base.Draw(gameTime);
        }
    }
}
