using System;
using System.Collections.Generic;
using System.Linq;
using Alvatec.Analytics.Clients;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.Scripting;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The mission-script side of the game: the script the flight flies, and the actions running
    /// beside it. The flight's page starts the script once the flight is loaded, then updates and
    /// renders it each frame, and lets it go when the flight ends.
    /// </summary>
    public partial class InfiniteRunwayGame
    {
        static readonly List<ScriptAction> actions = new List<ScriptAction>();
        static ScriptAction updating;

        /// <summary>
        /// The mission or lesson the next flight flies; null for a free flight.
        /// </summary>
        public static Script Script { get; set; }

        /// <summary>
        /// Seconds of the flight since its script started.
        /// </summary>
        public static float GameTime { get; private set; }

        public static PlayMode PlayMode { get; private set; }

        public static bool TutorialMode { get; set; }

        /// <summary>
        /// The size of the picture drawn, in pixels.
        /// </summary>
        public int MainRenderTargetWidth
        {
            get { return GraphicsDevice.PresentationParameters.BackBufferWidth; }
        }

        public int MainRenderTargetHeight
        {
            get { return GraphicsDevice.PresentationParameters.BackBufferHeight; }
        }

        /// <summary>
        /// The actions of lessons end: those that wait for a step, but the one running now.
        /// </summary>
        public static void ClearTutorialActions()
        {
            actions.RemoveAll(a => a is TutorialScriptActionBase && a != updating);
        }

        public static bool TakeoffClearance { get; private set; }

        public static IList<ScriptAction> Actions
        {
            get { return actions; }
        }

        public static void StartScript(PlayMode playMode)
        {
            PlayMode = playMode;
            GameTime = 0;
            actions.Clear();
            if (Script == null)
                return;
            // The script sets itself up (a plan, a runway), then puts the aircraft where it starts.
            Script.Start();
            Script.SetStartPosition();
        }

        public static void UpdateScript(float dt)
        {
            GameTime += dt;
            foreach (var action in actions.ToArray())
            {
                updating = action;
                action.Update(dt);
            }
            updating = null;
            if (Script != null && !Script.IsCompleted)
                Script.Update(dt);
        }

        /// <summary>
        /// Over the flight: the mission's console and the script's hint bubbles.
        /// </summary>
        public static void RenderScript(RenderingContext context)
        {
            if (Script == null)
                return;
            DynamicConsole.Get().Render(context);
            foreach (var bubble in (Script.RemoteBubbles ?? Script.Bubbles).Values)
                bubble.Render(context);
        }

        public static void EndScript()
        {
            actions.Clear();
            TutorialMode = false;
            Script = null;
        }

        /// <summary>
        /// Starts an action of that kind, set up by compose, beside the script.
        /// </summary>
        public static T StartAction<T>(Action<ScriptAction> compose) where T : ScriptAction, new()
        {
            var action = new T();
            if (compose != null)
                compose(action);
            actions.Add(action);
            return action;
        }

        public static T StartAction<T>(float time, Action done) where T : ScriptAction, new()
        {
            return StartAction<T>(Compose.Transiting(time, done));
        }

        /// <summary>
        /// Starts the script's main action and hands it to body, which chains what follows.
        /// </summary>
        public static ScriptAction Start(Action<ScriptAction> body)
        {
            var action = StartAction<ScriptAction>(null);
            body(action);
            return action;
        }

        public static void RemoveAction(ScriptAction action)
        {
            actions.Remove(action);
        }

        /// <summary>
        /// The flight starts at the location: its runway end, or Altitude meters above the ground
        /// and Speed m/s on the way to it; with reset the aircraft is put there at once.
        /// </summary>
        public static void SetSituation(SituationStartLocation location, bool reset)
        {
            var core = InfiniteRunwayCore.Instance;
            if (location == null || core == null)
                return;
            var situation = core.CurrentSituation;
            if (location == SituationStartLocation.AtGate)
            {
                // Beside the end of the runway the situation starts nearest to, facing it.
                var runway = core.AirportManager.StartLocations.OrderBy(l => Math.Abs(l.Latitude - situation.StartLatitude) + Math.Abs(l.Longitude - situation.StartLongitude)).First();
                double right = MathHelper.ToRadians(runway.Heading + 90), metersPerDegree = 6371000 * Math.PI / 180;
                location = new SituationStartLocation
                {
                    Latitude = runway.Latitude + 120 * Math.Cos(right) / metersPerDegree,
                    Longitude = runway.Longitude + 120 * Math.Sin(right) / (metersPerDegree * Math.Cos(MathHelper.ToRadians((float)runway.Latitude))),
                    Heading = (runway.Heading + 270) % 360,
                };
            }
            situation.StartLatitude = location.Latitude;
            situation.StartLongitude = location.Longitude;
            situation.StartHeading = location.Heading;
            situation.StartAltitude = location.Altitude;
            situation.StartSpeed = location.Speed;
            if (reset)
                core.SetSituation(situation);
        }

        public static void GiveTakeoffClearance(bool clearance)
        {
            TakeoffClearance = clearance;
        }
    }

    /// <summary>
    /// The times of day a mission can be flown at: the situation's time presets, in their order.
    /// </summary>
    public enum TimePreset
    {
        Noon,
        Sunrise,
        Sunset,
        Night,
    }
}
