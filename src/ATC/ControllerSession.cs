using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI;

// The controller's side of a live session (AirTrafficControllerPage): the session it runs in,
// its camera entity, the controls of its frequencies and the look-ups the page makes.
namespace Alvatec.InfiniteRunway
{
    public enum ConnectionType
    {
        Client,
        Server,
    }

    public enum DisconnectOptionsType
    {
        ReloadPage,
        ShowATCMenu,
    }

    public enum GameInteractionModeType
    {
        Flight,
        Airport,
    }

    public enum CameraMode
    {
        Follow,
        ATC,
        GroundView,
    }

    public interface IGamePage
    {
        GameInteractionModeType CurrentInteractionMode { get; }
    }

    /// <summary>
    /// The user signed in, as the live world knows him: by his entity there, as his traffic is known.
    /// </summary>
    public class SessionUser
    {
        public static SessionUser Current { get { return new SessionUser(); } }
        public Guid UserID { get { return ATCManager.Instance.World.Entity.ID; } }
        public string UserName { get { return ATCManager.Instance.Entity.CallSign; } }
    }
}

namespace Alvatec.InfiniteRunway.Audio
{
}

namespace Alvatec.InfiniteRunway.Timers
{
    public static class Stopwatch
    {
        /// <summary>How long (ms) the world waits for an answer before the connection ends.</summary>
        public static double GetTimeout()
        {
            return ATC.NetworkedATCWorld.Timeout.TotalMilliseconds;
        }
    }
}

namespace Alvatec.InfiniteRunway.ATC
{
    public partial class ConnectionSettings
    {
        public static Action<string> ShowErroredMessage;
        public static bool ExternalWaitingDelivery;
        public static ConnectionType ConnectionType = ConnectionType.Client;
    }

    public static class ACARSStringHelper
    {
        /// <summary>The kind of the facility on a frequency; unicom where no controller is on it.</summary>
        public static ATCEntityType GetEntityType(this Guid frequency)
        {
            var facility = ATCManager.Instance.ActiveFacilities.FirstOrDefault(f => f.ID == frequency);
            return facility != null ? facility.Type : ATCEntityType.FNO;
        }
    }

    public class ATCFrequencyTuningConfirmationEventArgs : EventArgs
    {
        public int StatusCode { get; set; }
        public Guid Frequency { get; set; }
        public Guid AircraftID { get; set; }

        public Guid GetAircraft()
        {
            return AircraftID;
        }
    }

    /// <summary>
    /// The session of the controller: the world of ATCManager, seen from the airport, and its camera.
    /// </summary>
    public partial class GameMultiplayerMenu : IGamePage
    {
        public class Router
        {
            public DateTime LastMessage = DateTime.UtcNow;
            public double TimeSinceLastMessage { get { return (DateTime.UtcNow - LastMessage).TotalMilliseconds; } }
        }

        public readonly Router MessageRouter = new Router();
        public GameInteractionModeType CurrentInteractionMode { get { return GameInteractionModeType.Airport; } }
        public CameraMode CurrentCameraMode { get; set; } = CameraMode.ATC;
        public GameMultiplayerMenu Game { get { return this; } }
        public GameMultiplayerMenu TrafficCache { get { return this; } }

        public GameMultiplayerMenu()
        {
            ATCManager.Instance.MessageReceived += (sender, e) => MessageRouter.LastMessage = DateTime.UtcNow;
        }

        public NetworkedAircraft GetAircraftFromFlightProgressStrip(FlightProgressStrip strip)
        {
            return ATCManager.Instance.Airplanes.FirstOrDefault(a => a.FlightProgressStrip == strip);
        }

        public readonly FollowView Camera = new FollowView();
        readonly Earth earth = new Earth(0);
        readonly ShadingData shading = new ShadingData();
        readonly Fog fog = new Fog();

        public void Update(float p)
        {
            ATCManager.Instance.Update(p);
        }

        /// <summary>
        /// The camera placed at the offset from the aircraft the view follows, looking at it.
        /// </summary>
        public void Update(WorldEntity view)
        {
            if (view != null && view.FollowTarget != null)
                Camera.Follow(view.FollowTarget.AirplaneEntity.LocalPosition, view.FollowOffset);
        }

        /// <summary>
        /// The session's aircraft, as the camera sees them, while it follows one.
        /// </summary>
        public void Render(WorldEntity view)
        {
            if (view == null || view.FollowTarget == null)
                return;
            earth.Render(Camera, shading, fog, 0);
            earth.RenderTraffic(ATCManager.Instance.Airplanes.Select(a => Matrix.CreateFromQuaternion(a.AirplaneEntity.LocalRotation) * Matrix.CreateTranslation(a.AirplaneEntity.LocalPosition)), Camera, shading, fog);
        }

        public void Dispose()
        {
            earth.Dispose();
            if (ATCManager.Instance != null)
                ATCManager.Instance.Destroy();
            ATCManager.Instance = null;
        }
    }

    public static partial class NetworkedSession
    {
        public static void ShowErroredMessage(string message)
        {
            InfiniteRunwayGame.Instance.DisplayTemporaryMessage(message);
        }
    }

    /// <summary>
    /// The traffic of the session, its strips, and this program's call sign and name in it.
    /// </summary>
    public partial class HttpClient
    {
        public HttpClient Traffic { get { return this; } }
        public HttpClient TrafficCollection { get { return this; } }
        public HttpClient ACARSSession { get { return this; } }
        public HttpClient Credentials { get { return this; } }
        public string Callsign { get { return ATCManager.Instance == null ? null : ATCManager.Instance.Entity.CallSign; } }
        public string CredentialName { get { return ATCManager.Instance.Entity.DisplayName; } }

        public NetworkedAircraft FindAircraft(Guid id)
        {
            return ATCManager.Instance.Airplanes.FirstOrDefault(a => a.Id == id);
        }

        public FlightProgressStrip FindFlightStrip(string callSign)
        {
            var aircraft = ATCManager.Instance == null ? null : ATCManager.Instance.Airplanes.FirstOrDefault(a => a.Name == callSign);
            return aircraft != null ? aircraft.FlightProgressStrip : null;
        }
    }

    /// <summary>
    /// The controller's view of the aircraft he follows: from its place plus an offset.
    /// </summary>
    public class FollowView : Core.CameraBase
    {
        public Vector3 Target { get; private set; }

        public void Follow(Vector3 target, Vector3 offset)
        {
            Target = target;
            Position = target + offset;
            View = Matrix.CreateLookAt(Position, target, Vector3.Up);
        }
    }

    /// <summary>
    /// The controller's camera: the aircraft it follows, from an offset behind it, or the airport.
    /// </summary>
    public partial class WorldEntity
    {
        public NetworkedAircraft FollowTarget { get; private set; }
        public Vector3 FollowOffset { get; private set; }
        public string CurrentAirportName { get; set; }
        public string[] TunedFreqs { get; set; }

        public void SetFollowTarget(ref NetworkedAircraft target, float x, float y, float z, float speed, float pitch)
        {
            FollowTarget = target;
            FollowOffset = new Vector3(x, y, z);
        }

        public void Reset()
        {
            FollowTarget = null;
        }
    }

    /// <summary>
    /// The control of one frequency the controller works: the strips of the session's aircraft
    /// (a tapped one is selected and followed), the messages on it, and the messages he sends on
    /// it, to the selected aircraft.
    /// </summary>
    public class ATCEntityControlBase : Grid
    {
        static readonly string[] messages = { Strings.ATCClearedForTakeoff, Strings.ATCClearedToLand, Strings.ATCGoAround };
        readonly ListBox strips = new ListBox { ItemHeight = 30 };
        readonly ListBox log = new ListBox { ItemHeight = 24 };
        public event EventHandler SelectedItemChanged = delegate { };
        public ATC.Frequency Frequency { get; set; }

        public ATCEntityControlBase()
        {
            ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 0.5f), new ColumnDefinition(0f, 0.5f) });
            RowDefinitions.AddRange(new[] { new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(50f, 0f) });
            AddChild(0, 0, strips);
            AddChild(1, 0, log);
            strips.RenderingItem += (list, context, item, bounds, foreground, row) =>
                context.DrawString(list.Font, list.FontSize, ((FlightProgressStrip)item).Name + "  " + ((FlightProgressStrip)item).AircraftType, bounds, HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
            strips.SelectedIndexChanged += (sender, e) =>
            {
                FlightProgressStrip.SelectedAircraft = strips.SelectedItem as FlightProgressStrip;
                SelectedItemChanged(this, EventArgs.Empty);
            };
            var buttons = new LayoutStack { Orientation = StackLayoutOrientation.Horizontal };
            foreach (string text in messages)
            {
                var button = new Button(text, false) { Width = 180, Margin = new Margin(4, 4) };
                button.ButtonClicked += (sender, e) => Send(text);
                buttons.AddChild(button);
            }
            AddChild(0, 1, 2, 1, buttons);
        }

        /// <summary>
        /// Sends the message on this frequency, to the selected aircraft.
        /// </summary>
        public void Send(string text)
        {
            var strip = FlightProgressStrip.SelectedAircraft;
            ATCManager.Instance.SendMessage(new MessageBase { FrequencyID = Frequency.ID, To = strip != null ? strip.Name : null, Text = text });
        }

        public void AddMessage(MessageBase message)
        {
            log.Items.Add(message.CallSign + ": " + message.Text);
        }

        public override void Update(float p)
        {
            var aircraft = ATCManager.Instance != null ? ATCManager.Instance.Airplanes.Select(a => a.FlightProgressStrip).ToList() : new List<FlightProgressStrip>();
            if (!aircraft.SequenceEqual(strips.Items.Cast<FlightProgressStrip>()))
                strips.Populate(aircraft);
            base.Update(p);
        }
    }

    public class ATCRadioTunerControl : ATCEntityControlBase
    {
    }

    public class ATCApproachControl : ATCEntityControlBase
    {
    }

    public class ATCTowerControl : ATCEntityControlBase
    {
    }

    public class ATCCenterControl : ATCEntityControlBase
    {
    }

    /// <summary>
    /// The controller's call sign (the facility he took).
    /// </summary>
    public class ATCStatusBarControl : TextBlock
    {
        public override void Update(float p)
        {
            if (ATCManager.Instance != null)
                Text = ATCManager.Instance.Entity.CallSign;
            base.Update(p);
        }
    }

    /// <summary>
    /// Tells the controller that no message has come for long.
    /// </summary>
    public class ATCTimeoutWarningPopup
    {
        public void Show()
        {
            MessageBox.Show(Strings.ATCTimeoutWarning);
        }
    }
}
