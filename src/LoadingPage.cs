using System;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;
using Alvatec.InfiniteRunway.Core.Utils;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Shown while a flight loads: it gets the play mode and the situation chosen in the setup menu.
    /// It creates the simulator and shows how far the loading is; then it runs the flight each
    /// frame, with its readouts and the buttons that pause and end it.
    /// </summary>
    public class LoadingPage : PageBase
    {
        readonly TextBlock stateTextBlock = new TextBlock();
        readonly FlightInfoControl flightInfo = new FlightInfoControl();
        readonly FlightControlsPage controlsPage = new FlightControlsPage("FlightControlsPage");
        // The cell of the flight controls, or of the autopilot or systems page put in their place.
        readonly Grid hudPageGrid = new Grid();
        MiniMapControl miniMap;
        readonly DebugPage debugPage = new DebugPage();
        readonly Button pauseButton = new Button(Strings.BtnPause, false);
        readonly Button endFlightButton = new Button(Strings.BtnEndFlight, true);
        readonly Button rewindButton = new Button(Strings.BtnRewind, false);
        readonly Button replayButton = new Button(Strings.BtnReplay, false);
        readonly ReplayPage replayPage = new ReplayPage();
        readonly Grid flightButtons;
        readonly Button mapButton = new Button(Strings.BtnMap, false);
        NavigationPage navigationPage;
        readonly Grid flightGrid = new Grid();

        public LoadingPage(PlayMode playMode, Situation situation)
        {
            PlayMode = playMode;
            Situation = situation;

            stateTextBlock.TextAlignment = HorizontalAlignment.Center;
            stateTextBlock.VerticalTextAlignment = VerticalAlignment.Center;
            stateTextBlock.FontSize = 28;
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f));
            mainGrid.RowDefinitions.Add(new RowDefinition(0f, 1f));
            mainGrid.AddChild(0, 0, stateTextBlock);

            // The flight: its readouts at the top, the flight controls under them, pause and end
            // flight at the bottom.
            flightGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            flightGrid.ColumnDefinitions.Add(new ColumnDefinition(200f, 0f));
            flightGrid.ColumnDefinitions.Add(new ColumnDefinition(200f, 0f));
            flightGrid.RowDefinitions.Add(new RowDefinition(70f, 0f));
            flightGrid.RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            flightGrid.RowDefinitions.Add(new RowDefinition(80f, 0f));
            hudPageGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f));
            hudPageGrid.RowDefinitions.Add(new RowDefinition(0f, 1f));
            hudPageGrid.AddChild(0, 0, controlsPage);
            flightGrid.AddChild(0, 1, 3, 1, hudPageGrid);
            // In a replay its own controls take the place of the flight's.
            flightGrid.AddChild(0, 1, 3, 1, replayPage);
            replayPage.IsVisible = false;
            flightButtons = new Grid();
            flightButtons.ColumnDefinitions.Add(new ColumnDefinition(200f, 0f));
            flightButtons.ColumnDefinitions.Add(new ColumnDefinition(200f, 0f));
            flightButtons.ColumnDefinitions.Add(new ColumnDefinition(200f, 0f));
            flightButtons.RowDefinitions.Add(new RowDefinition(0f, 1f));
            rewindButton.Margin = new Margin(10, 10);
            replayButton.Margin = new Margin(10, 10);
            flightButtons.AddChild(0, 0, rewindButton);
            flightButtons.AddChild(1, 0, replayButton);
            flightGrid.AddChild(0, 2, flightButtons);
            rewindButton.ButtonClicked += (sender, e) => Core.Aircraft.Reset15SecondsAgo();
            replayButton.ButtonClicked += (sender, e) => Core.ReplayManager.Play(1);
            flightGrid.AddChild(0, 0, 3, 1, flightInfo);
            flightGrid.AddChild(0, 1, 3, 1, debugPage);
            pauseButton.Margin = new Margin(10, 10);
            endFlightButton.Margin = new Margin(10, 10);
            flightGrid.AddChild(1, 2, pauseButton);
            flightGrid.AddChild(2, 2, endFlightButton);
            mapButton.Margin = new Margin(10, 10);
            flightButtons.AddChild(2, 0, mapButton);
            mapButton.ButtonClicked += mapButton_ButtonClicked;
            flightGrid.IsVisible = false;
            mainGrid.AddChild(0, 0, flightGrid);

            pauseButton.ButtonClicked += pauseButton_ButtonClicked;
            endFlightButton.ButtonClicked += endFlightButton_ButtonClicked;
        }

        public LoadingPage(Situation situation)
            : this(PlayMode.Multiplayer, situation)
        {
        }

        public PlayMode PlayMode { get; private set; }
        public Situation Situation { get; private set; }

        /// <summary>
        /// The simulator of this flight.
        /// </summary>
        public InfiniteRunwayCore Core { get; private set; }

        public override void OnNavigatedTo()
        {
            base.OnNavigatedTo();
            var game = InfiniteRunwayGame.Instance;
            Core = new InfiniteRunwayCore(game == null ? 0 : game.Window.Handle);
            Core.CurrentSituation = Situation;
            Core.Initialize();
        }

        public override void Update(float dt)
        {
            base.Update(dt);
            if (Core == null)
                return;

            // The flight shows from the frame after the loading, whose state its first step made.
            bool loaded = Core.Initialized;
            Core.Update(dt);
            if (!loaded)
            {
                stateTextBlock.Text = Core.LoadingStateString;
                return;
            }

            bool replaying = Core.ReplayManager.PlayState == PlayState.Replay;
            if (replayPage.IsVisible != replaying)
            {
                replayPage.IsVisible = replaying;
                hudPageGrid.IsVisible = !replaying;
                flightButtons.IsVisible = !replaying;
                pauseButton.IsVisible = !replaying;
            }

            if (!stateTextBlock.IsVisible)
            {
                // The minimap shows over the flight controls and the replay: a page put in the controls' place has its rows there.
                miniMap.IsVisible = replaying || hudPageGrid.Children[0] is FlightControlsPage;
                InfiniteRunwayGame.UpdateScript(dt);
                return;
            }
            stateTextBlock.IsVisible = false;
            // The mission or lesson flown, if any, starts where it starts.
            InfiniteRunwayGame.StartScript(PlayMode);
            flightGrid.IsVisible = true;
            controlsPage.NavigatedTo();
            // The minimap: at the top of the view under the autopilot status with its target rows, right of the flight controls' left-hand column.
            miniMap = new MiniMapControl { Width = 200, Height = 200, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, Margin = new Margin(160, 150, 0, 0) };
            flightGrid.AddChild(0, 1, miniMap);
            if (PlayMode == PlayMode.Multiplayer)
            {
                // Live: the flight joins the session's world; the ATC window opens over the
                // flight controls from its button or key.
                Core.ConnectToLive();
                var atcPage = new ATCPage { IsVisible = false, Margin = new Margin(0, 64, 0, 0) };
                var atcButton = new Button(Strings.ATCButton, false) { Margin = new Margin(0, 8, 0, 0), Width = 180, Height = 52, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Top };
                flightGrid.AddChild(0, 1, 3, 1, atcPage);
                flightGrid.AddChild(0, 1, 3, 1, atcButton);
                Action toggle = () =>
                {
                    atcPage.IsVisible = !atcPage.IsVisible;
                    hudPageGrid.IsVisible = !atcPage.IsVisible;
                    if (atcPage.IsVisible)
                        atcPage.NavigatedTo();
                };
                atcButton.ButtonClicked += (sender, e) => toggle();
                InputService.Instance.CommandsManager.ToggleATCWindowCommand.Executing = p => toggle();
            }
            // The debug page shows over the flight controls when the settings ask for it.
            Core.ShowDebug = Settings.ShowDebug;
            debugPage.IsVisible = Core.ShowDebug;
            if (Core.ShowDebug)
                debugPage.NavigatedTo();
        }

        /// <summary>
        /// Once the flight is loaded its scene lies under the page's controls.
        /// </summary>
        public override void Render(RenderingContext context)
        {
            bool flying = Core != null && Core.Initialized;
            ShowBackground = !flying;
            // The script draws once it has started, with the flight's first frame.
            bool scripted = flying && !stateTextBlock.IsVisible && InfiniteRunwayGame.Script != null;
            if (flying)
                Core.Render((float)context.Game.TargetElapsedTime.TotalSeconds);
            if (flying && Core.ATCManager != null)
                Core.ATCManager.RenderAirplaneMarkers(context);
            if (scripted)
                InfiniteRunwayGame.Script.Render();
            base.Render(context);
            if (scripted)
                InfiniteRunwayGame.RenderScript(context);
        }

        void pauseButton_ButtonClicked(object sender, EventArgs e)
        {
            Core.IsPaused = !Core.IsPaused;
            pauseButton.Text = Core.IsPaused ? Strings.BtnResume : Strings.BtnPause;
        }

        /// <summary>
        /// Map shows the navigation page in place of the flight controls, and back.
        /// </summary>
        void mapButton_ButtonClicked(object sender, EventArgs e)
        {
            if (navigationPage == null)
            {
                navigationPage = new NavigationPage { IsVisible = false };
                flightGrid.AddChild(0, 1, 3, 1, navigationPage);
            }
            bool toMap = !navigationPage.IsVisible;
            navigationPage.IsVisible = toMap;
            hudPageGrid.IsVisible = !toMap;
            if (toMap)
            {
                navigationPage.NavigatedTo();
            }
            else
            {
                navigationPage.NavigatedFrom();
            }
            mapButton.Text = toMap ? Strings.BtnFlight : Strings.BtnMap;
        }

        void endFlightButton_ButtonClicked(object sender, EventArgs e)
        {
            EndFlight();
            // The flight's rating first, then the menu the flight came from.
            PageManager.ResetPage(new FlightRatingPage { NextPage = PlayMode == PlayMode.SinglePlayer ? new MenuPageBase("Solo", PlayMode) : new MultiplayerMenuPage("Live", PlayMode) });
        }

        void EndFlight()
        {
            debugPage.NavigatedFrom();
            InfiniteRunwayGame.EndScript();
            if (Core != null && Core.Initialized)
                Core.EndFlight();
            else if (Core != null)
                Core.Destroy();
            Core = null;
        }

        /// <summary>
        /// Leaving the page some other way ends the flight too.
        /// </summary>
        public override void Destroy()
        {
            EndFlight();
            base.Destroy();
        }
    }
}
