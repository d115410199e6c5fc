using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;
using Alvatec.InfiniteRunway.Utils;
using Alvatec.Scripting;

namespace Alvatec.Scripting
{
    /// <summary>
    /// A mission, lesson or demo: its attributes (mission ID, type, aircraft...), where it starts
    /// and what it does while the flight runs. The game starts it once the flight is loaded, then
    /// updates and renders it each frame; its actions run beside it.
    /// </summary>
    public abstract class Script
    {
        readonly ScriptAutopilot autopilot = new ScriptAutopilot();
        protected readonly AdvisoryDisplay advisoryHeader;
        protected readonly AdvisoryDisplay advisoryDisplay;

        protected Script()
        {
            this.advisoryHeader = new AdvisoryDisplay(this);
            this.advisoryDisplay = new AdvisoryDisplay(this);
        }

        /// <summary>
        /// The script's hint bubbles by name; RemoteBubbles are the ones the flight shows.
        /// </summary>
        public Dictionary<string, InformationBubble> Bubbles { get; } = new Dictionary<string, InformationBubble>();
        public Dictionary<string, InformationBubble> RemoteBubbles { get; set; }

        public Dictionary<string, object> Attributes { get; } = new Dictionary<string, object>();

        public virtual string Name
        {
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// The score the script gave when it ended, and the message it showed last.
        /// </summary>
        public float Score { get; protected set; }
        public string Message { get; private set; }
        public bool IsCompleted { get; private set; }

        /// <summary>
        /// The user aircraft's autopilot, and the console it is told where to fly through.
        /// </summary>
        protected ScriptAutopilot Autopilot
        {
            get { return this.autopilot; }
        }

        public virtual void SetStartPosition()
        {
        }

        public virtual void Start()
        {
        }

        public virtual void Update(float dt)
        {
        }

        public virtual void Render()
        {
        }

        protected virtual void OnCompleted()
        {
        }

        /// <summary>
        /// Ends the script once: it shows its result in OnCompleted. A mission's score then goes to
        /// its leaderboard, for a signed-in pilot.
        /// </summary>
        public void Complete()
        {
            if (this.IsCompleted)
                return;
            this.IsCompleted = true;
            this.OnCompleted();
            object id;
            Mission mission = this.Attributes.TryGetValue("MissionID", out id) ? DI.Aircraft.missions.FirstOrDefault(m => m.ID == (Guid)id) : null;
            if (mission != null && mission.LeaderboardID != Guid.Empty && CloudService.UserState.IsAuthenticated)
                CloudService.Instance.SubmitScore(mission.LeaderboardID, this.Score);
        }

        /// <summary>
        /// The messages (text keys) the script's advisories may show.
        /// </summary>
        protected void SetupAdvisoryMessages(string[] keys)
        {
            this.advisoryHeader.Keys = keys;
            this.advisoryDisplay.Keys = keys;
        }

        /// <summary>
        /// A mission's flight: the weather, the time and the position are the mission's, not the
        /// person's to change.
        /// </summary>
        protected void StartSettings()
        {
            var core = InfiniteRunwayCore.Instance;
            core.DisableWeatherChanges = true;
            core.DisableTimeChanges = true;
            core.DisablePositionReset = true;
            core.DisableSettingsChanges = true;
        }

        /// <summary>
        /// The sensor reads the load and side force the user aircraft feels, over a tenth of a
        /// second as a g-meter reads them, not the physics step's jolts.
        /// </summary>
        protected static void Feel(GSensor sensor, float dt)
        {
            var state = InfiniteRunwayCore.Instance.Aircraft.State;
            float rate = Math.Min(1, dt / 0.1f);
            sensor.GForce += (state.GForce - sensor.GForce) * rate;
            sensor.SideForce += (state.SideForce - sensor.SideForce) * rate;
        }

        /// <summary>
        /// The wheels on the ground, at the ground's height: the first step after the aircraft is
        /// put in the air can still report the contact it had.
        /// </summary>
        protected static bool TouchedDown(AircraftState state)
        {
            return state.IsOnGround && state.AltitudeAGL < 3;
        }

        protected void RemoveAction(ScriptAction action)
        {
            InfiniteRunwayGame.RemoveAction(action);
        }

        protected internal void ShowMessage(string message, string title)
        {
            this.ShowMessage(message, title, 0, null);
        }

        /// <summary>
        /// Shows a message (a key of the texts, or plain text) over the flight; closed runs after
        /// the timeout.
        /// </summary>
        protected void ShowMessage(string message, string title, float timeout, Action closed)
        {
            this.Message = Strings.Get(message);
            if (InfiniteRunwayGame.Instance != null)
                InfiniteRunwayGame.Instance.DisplayTemporaryMessage(this.Message);
            if (closed != null)
                InfiniteRunwayGame.StartAction<ScriptAction>(Alvatec.Analytics.Clients.Compose.Transiting(timeout, closed));
        }

        /// <summary>
        /// An action that starts after startTime seconds (calling started) and completes when
        /// done holds, or at the timeout.
        /// </summary>
        public static ScriptAction CreateAction(float startTime, float timeout, Action<ScriptAction> started, Func<ScriptAction, float, bool> done = null)
        {
            return new ScriptAction { StartTime = startTime, Timeout = timeout, Started = started, Condition = done };
        }
    }

    /// <summary>
    /// One step of a script: it starts after StartTime seconds, runs the handlers attached to it
    /// each frame, and completes when its condition holds or its timeout passes. Its clock runs at
    /// Velocity (0 stops it: only the condition completes it).
    /// </summary>
    public class ScriptAction
    {
        readonly List<Action<ScriptAction>> attached = new List<Action<ScriptAction>>();
        bool started;

        public float StartTime;
        public float Timeout;
        public float Velocity = 1;
        public float Time { get; private set; }
        public float StartTimestamp { get; private set; }
        public bool IsCompleted { get; private set; }
        public Action<ScriptAction> Started;
        public Func<ScriptAction, float, bool> Condition;
        public event Action<ScriptAction> Completed;

        public void Attach(Action<ScriptAction> handler)
        {
            this.attached.Add(handler);
        }

        public virtual void Start()
        {
            this.StartTimestamp = InfiniteRunwayGame.GameTime;
            if (this.Started != null)
                this.Started(this);
        }

        public virtual void Update(float dt)
        {
            this.Time += dt * this.Velocity;
            if (!this.started)
            {
                if (this.Time < this.StartTime)
                    return;
                this.started = true;
                this.Start();
            }
            foreach (var handler in this.attached.ToArray())
                handler(this);
            if ((this.Condition != null && this.Condition(this, dt)) || (this.Timeout > 0 && this.Time >= this.StartTime + this.Timeout))
                this.Complete();
        }

        public void Complete()
        {
            if (this.IsCompleted)
                return;
            this.IsCompleted = true;
            InfiniteRunwayGame.RemoveAction(this);
            if (this.Completed != null)
                this.Completed(this);
        }

        /// <summary>
        /// Starts an action of that kind beside this one; done runs when it completes or its
        /// timeout passes.
        /// </summary>
        public T WaitFor<T>(float timeout, Action done) where T : ScriptAction, new()
        {
            return InfiniteRunwayGame.StartAction<T>(a =>
            {
                a.Timeout = timeout;
                a.Completed += delegate { done(); };
            });
        }
    }

    /// <summary>
    /// Completes once the user aircraft is within a kilometre of the place the autopilot was
    /// told to fly to.
    /// </summary>
    public class PositionReachedAction : ScriptAction
    {
        public PositionReachedAction()
        {
            this.Condition = (a, dt) =>
            {
                var aircraft = InfiniteRunwayCore.Instance.Aircraft;
                var target = aircraft.Systems.Autopilot.TargetWaypoint;
                AirportManager.Offset(target.Latitude, target.Longitude, aircraft.State.Location, out double east, out double north);
                return east * east + north * north < 1000 * 1000;
            };
        }
    }

    /// <summary>
    /// Shows one of a script's advisory messages at a time.
    /// </summary>
    public class AdvisoryDisplay
    {
        readonly Script script;

        public AdvisoryDisplay(Script script)
        {
            this.script = script;
        }

        public string[] Keys { get; set; } = new string[0];
        public string CurrentMessage { get; private set; }

        public void Reset()
        {
            this.CurrentMessage = null;
        }

        public bool TrySetCurrentMessage(string key)
        {
            if (Array.IndexOf(this.Keys, key) < 0)
                return false;
            this.CurrentMessage = key;
            this.script.ShowMessage(key, "");
            return true;
        }
    }

    /// <summary>
    /// What a script reaches of the autopilot: the user aircraft's autopilot (System) and its
    /// console.
    /// </summary>
    public class ScriptAutopilot
    {
        public Autopilot System
        {
            get { return InfiniteRunwayCore.Instance.Aircraft.Systems.Autopilot; }
        }

        public AutopilotConsole Console { get; } = new AutopilotConsole();
    }

    /// <summary>
    /// The autopilot's text console: each line is shown over the flight. A line that demands a
    /// place ("... demand ... 3112.9283, -12057.5407", degrees and minutes) or gives one in
    /// brackets ("[37.5, -122.25]", degrees) makes the autopilot fly there.
    /// </summary>
    public class AutopilotConsole
    {
        public List<string> Lines { get; } = new List<string>();

        public void Write(string line)
        {
            this.Lines.Add(line);
            if (InfiniteRunwayGame.Instance != null)
                InfiniteRunwayGame.Instance.DisplayTemporaryMessage(line);
            int bracket = line.IndexOf('[');
            bool minutes = bracket < 0;
            string place = !minutes ? line.Substring(bracket + 1).TrimEnd(']') : line.IndexOf("emand ") < 0 || line.IndexOf(',') < 0 ? "" : line.Substring(line.LastIndexOf(' ', line.IndexOf(',')) + 1);
            var parts = place.Split(',');
            if (parts.Length != 2 || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double latitude) || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double longitude))
                return;
            // NAV flies to the GPS's next waypoint: the place becomes it.
            var systems = InfiniteRunwayCore.Instance.Aircraft.Systems;
            var gps = (GPS)systems.GPS;
            gps.Waypoints.Clear();
            gps.NextWaypoint = systems.Autopilot.TargetWaypoint = minutes ? new Coordinate(Degrees(latitude), Degrees(longitude)) : new Coordinate(latitude, longitude);
            gps.NavModeEnabled = systems.Autopilot.EnableNavMode = true;
            systems.Autopilot.Enabled = true;
        }

        static double Degrees(double degreesMinutes)
        {
            double degrees = Math.Truncate(degreesMinutes / 100);
            return degrees + (degreesMinutes - degrees * 100) / 60;
        }
    }
}

namespace Alvatec.Analytics.Clients
{
    /// <summary>
    /// How a started action is set up.
    /// </summary>
    public static class Compose
    {
        /// <summary>
        /// The action ends after time seconds and then runs done.
        /// </summary>
        public static Action<ScriptAction> Transiting(float time, Action done)
        {
            return a =>
            {
                a.Timeout = time;
                a.Completed += delegate { done(); };
            };
        }
    }
}

namespace RunwayEngine.Chat
{
    /// <summary>
    /// An action that changes the weather.
    /// </summary>
    public class WeatherAction : ScriptAction
    {
    }

    /// <summary>
    /// An action that shows a message.
    /// </summary>
    public class MessageAction : ScriptAction
    {
    }
}

namespace RunwayEngine.Chat.Services
{
    /// <summary>
    /// An action that works the autopilot.
    /// </summary>
    public class AutopilotAction : ScriptAction
    {
    }

    /// <summary>
    /// Shows a message over the flight for a while (seconds).
    /// </summary>
    public static class MessageHelper
    {
        public static void ShowMessage(string message, float timeout)
        {
            if (InfiniteRunwayGame.Instance != null)
                InfiniteRunwayGame.Instance.DisplayTemporaryMessage(message);
        }
    }
}
