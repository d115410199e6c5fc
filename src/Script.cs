/*
 * Smooth-landing mission and its three difficulty levels, which differ only in the approach they
 * start from. Start finds the airport and runway near the situation's start, sets up the load
 * sensors, shows the briefing and subscribes to crash, camera and pause events. Each Update then
 * feeds the sensors, sums the distance off the centreline and watches for touchdown. Once the
 * aircraft has touched down and GroundSpeed drops below 1, the score is computed and the mission
 * completes; OnCompleted unsubscribes and reports the result.
 */
#region Using directives

using System;
using Alvatec.Scripting;
using Alvatec.InfiniteRunway.Aircrafts;
using Alvatec.Framework;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;
using Alvatec.InfiniteRunway.SceneryFeatures;
using Microsoft.Xna.Framework.Audio;

#endregion

namespace Alvatec.InfiniteRunway
{
    public class SmoothLandingcript : InfiniteFlightScript
    {
        #region Fields

        InformationBubble[] gForcesBubbles;
        GSensor[] gSensors;

        /// <summary>
        /// Replaced in Start by the scenery's own airport feature for the same area.
        /// </summary>
        Airport airport;
        InformationBubble bubble;
        float total;
        AirportDefinition airportDefinition;
        Runway runway;

        bool firstRun;

        protected TimePreset TimePreset;

        /// <summary>
        /// The distance off the centreline summed over time; ComputeScore divides it by
        /// approachTime to get the mean.
        /// </summary>
        float offLocalizerTotal;

        float rollDistance;
        /// <summary>
        /// How far the aircraft stands along the runway heading from the runway's reference point,
        /// refreshed every frame after touchdown.
        /// </summary>
        float runwayLengthConsumed;

        bool landedOutsideRunway;
        bool landed;
        float approachTime;
        protected SituationStartLocation startLocation;

        Color warningColor;
        Color okColor;
        Color errorColor;

        #endregion Fields

        #region Properties

        public override SituationStartLocation Situation
        {
            get
            {
                return this.startLocation;
            }
        }

        public bool MissionStarted { get; set; }

        public InformationBubble Bubble
        {
            get
            {
                return this.bubble;
            }
            set
            {
                this.bubble = value;
            }
        }

        #endregion Properties

        #region Constructors

        public SmoothLandingcript()
        {
            this.bubble = new InformationBubble(new Rectangle(20, 80, 320, 60), "");
            this.warningColor = new Color(255, 165, 0);
            this.okColor = new Color(112, 168, 121);
            this.errorColor = new Color(215, 19, 19);
            this.firstRun = true;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The airport and the runway end the flight was set up at.
        /// </summary>
        private void FindRunway()
        {
            var core = InfiniteRunwayCore.Instance;
            var at = new Coordinate(core.CurrentSituation.StartLatitude, core.CurrentSituation.StartLongitude);
            this.airport = core.AirportManager.GetNearestAirport(at);
            this.airportDefinition = this.airport.Definition;
            // The runway end closest to the start, measured as latitude difference plus longitude
            // difference in degrees. First throws if the airport lists no runway.
            var definition = this.airportDefinition.Runway.OrderBy(r => Math.Abs(r.Latitude - at.Latitude) + Math.Abs(r.Longitude - at.Longitude)).First();
            this.runway = new Runway(this.airport.ElevationInMeters, new[] { definition }, definition.Name);
        }

        /// <summary>
        /// The mission starts distance meters out on the extended centreline of its runway,
        /// height meters above the ground at speed m/s.
        /// </summary>
        protected void SetApproach(float distance, float height, float speed)
        {
            // Needs FindRunway to have set runway and airportDefinition.
            var definition = this.runway.Definitions[0];
            double angle = MathHelper.ToRadians(definition.Heading);
            // About 111,195 m per degree of latitude on a sphere of radius 6371 km; a degree of
            // longitude is shorter by a factor of cos(latitude).
            const double MetersPerDegree = 6371000 * Math.PI / 180;
            // Steps back along the heading: for heading 0 and distance 1500, the start lies 1500 /
            // 111195 ≈ 0.0135 degrees south of the runway end, with longitude unchanged.
            this.startLocation = new SituationStartLocation
            {
                AirportICAO = this.airportDefinition.ICAO,
                RunwayName = definition.Name,
                Latitude = definition.Latitude - distance * Math.Cos(angle) / MetersPerDegree,
                Longitude = definition.Longitude - distance * Math.Sin(angle) / (MetersPerDegree * Math.Cos(MathHelper.ToRadians((float)definition.Latitude))),
                Heading = definition.Heading,
                Elevation = this.airport.ElevationInMeters,
                Altitude = height,
                Speed = speed,
            };
            base.SetStartPosition();
        }

        /// <summary>
        /// Each frame: the loads felt and the distance off the centreline; at the touchdown,
        /// whether it was on the runway; stopped on the ground, the score ends the mission.
        /// </summary>
        public override void Update(float dt)
        {
            var state = InfiniteRunwayCore.Instance.Aircraft.State;
            // Each sensor gets its reading through Feel before UpdateGForces folds it into the
            // peaks and totals.
            foreach (var sensor in this.gSensors)
                Feel(sensor, dt);
            this.UpdateGForces(dt);
            this.UpdateLocalizerDiff(dt);
            // Touchdown is recorded only once, and having no current runway at that moment marks a
            // landing off the runway.
            if (!this.landed && TouchedDown(state))
            {
                this.landed = true;
                this.landedOutsideRunway = state.CurrentRunway == null;
            }
            if (this.landed && state.GroundSpeed < 1)
            {
                this.ComputeScore();
                this.Complete();
            }
        }

        protected override void OnCompleted()
        {
            var core = InfiniteRunwayCore.Instance;
            core.Aircraft.Crashed -= this.Aircraft_Crashed;
            core.CameraChanged -= this.Instance_CameraChanged;
            core.Paused -= this.Instance_Paused;
            // Score takes total, which ComputeScore set, or 0 after a crash.
            this.Score = this.total;
            this.bubble.SetHidden(true);
            // A landing off the runway, a crash included, reports failure instead of a score.
            this.ShowMessage(this.landedOutsideRunway ? Strings.LANDING_FAILED : string.Format(Strings.LANDING_SCORE, this.total), "");
        }

        private void Aircraft_Crashed(object sender, EventArgs e)
        {
            // A crash ends the mission at once as a failed landing with no score.
            this.landed = true;
            this.landedOutsideRunway = true;
            this.total = 0;
            this.Complete();
        }

        private void Instance_CameraChanged(object sender, EventArgs e)
        {
            this.UpdateBubbleState();
        }

        private void Instance_Paused(object sender, EventArgs e)
        {
            this.UpdateBubbleState();
        }

        private void UpdateBubbleState()
        {
            // The bubble shows only while the mission runs and the game is not paused; the camera
            // and pause events call this.
            this.bubble.SetHidden(!this.MissionStarted || InfiniteRunwayCore.Instance.IsPaused);
        }

        public override void Start()
        {
            foreach(var e in this.Bubbles.Values)
            {
                e.SetHidden(false);
            }

            this.RemoteBubbles = this.Bubbles;

            this.bubble.SetHidden(true);

            this.FindRunway();
            var airports = new List<SceneryFeature>();
            InfiniteRunwayCore.Instance.CurrentScenery.GetFeatures("airport", this.airportDefinition.MinX, this.airportDefinition.MinY, this.airportDefinition.MaxX, this.airportDefinition.MaxY, airports);
            // The scenery must hold an airport within the definition's bounds, or the index
            // throws; the first one found replaces the airport FindRunway chose.
            this.airport = airports[0] as Airport;

            for (var i = 0; i < this.airportDefinition.Runway.Count; i++)
            {
                var runwayDefinition = this.airportDefinition.Runway[i];
                // Every runway flagged as the best variation replaces the current one, so the last
                // such runway wins; when none is flagged, FindRunway's choice stays.
                if ((runwayDefinition.Variations & Runway.BestVariationFlag) != 0)
                {
                    this.runway = new Runway(airport.ElevationInMeters, new[] { runwayDefinition }, runwayDefinition.Name);

                    continue;
                }
            }

            this.SetupGSensors();

            this.bubble.SetHidden(true);

            // Records the mission start in UTC ticks before the completion availability is
            // recomputed for this mission's name.
            InfiniteRunwayCore.Instance.Aircraft.DataModel.LastMissionStarted = DateTime.UtcNow.Ticks;
            InfiniteRunwayCore.Instance.Aircraft.DataModel.RecomputeMissionCompletedAvailability(Name);

            this.SetupAdvisoryMessages(new string[]
            {
                "LANDING_WELCOME_MESSAGE",
                "LANDING_BRIEFING_MESSAGE",
                "LANDING_IMPOSSIBLE_INSTRUCTIONS"
            });

            this.StartSettings();

            this.advisoryHeader.Reset();

            var core = InfiniteRunwayCore.Instance;
            // These three handlers are removed again in OnCompleted.
            core.Aircraft.Crashed += this.Aircraft_Crashed;
            core.CameraChanged += this.Instance_CameraChanged;
            core.Paused += this.Instance_Paused;
            this.MissionStarted = true;

            // Spectators skip the briefing message.
            if (InfiniteRunwayGame.PlayMode != PlayMode.Spectator)
            {
                this.advisoryDisplay.TrySetCurrentMessage("LANDING_BRIEFING_MESSAGE");
            }
        }

        /// <summary>
        /// One sensor at the centre of gravity.
        /// </summary>
        protected virtual void SetupGSensors()
        {
            this.gSensors = new[] { new GSensor { Name = "CG", Position = Vector3.Zero } };
        }

        /// <summary>
        /// Out of 1000: half for a soft touchdown (1 g best, 2.5 g nothing), 300 for staying on
        /// the centreline (50 m off on average gives nothing), 200 for the runway left unused.
        /// Touching down off the runway scores nothing.
        /// </summary>
        private void ComputeScore()
        {
            // The hardest load on any sensor counts. Worked example: a peak of 1.6 g gives 500 ×
            // 0.6 = 300, a mean of 10 m off the centre gives 300 × 0.8 = 240, and stopping 600
            // along a runway of length 2000 gives 200 × 0.7 = 140, for a total of 680.
            float g = this.gSensors.Max(s => s.MaxGForce);
            // The sum is divided by at least 1 second, so a zero time cannot divide by zero.
            float offCentre = this.offLocalizerTotal / Math.Max(this.approachTime, 1);
            float length = this.runway.Definitions[0].Length;
            this.total = this.landedOutsideRunway ? 0 : (float)Math.Round(500 * MathHelper.Clamp((2.5f - g) / 1.5f, 0, 1)
                + 300 * MathHelper.Clamp(1 - offCentre / 50, 0, 1) + 200 * MathHelper.Clamp(1 - this.runwayLengthConsumed / length, 0, 1));
        }

        /// <summary>
        /// The distance off the runway's centreline, summed over time; once down, the roll and
        /// how far along the runway it ends.
        /// </summary>
        private void UpdateLocalizerDiff(float dt)
        {
            var state = InfiniteRunwayCore.Instance.Aircraft.State;
            var definition = this.runway.Definitions[0];
            AirportManager.Offset(definition.Latitude, definition.Longitude, state.Location, out double east, out double north);
            double angle = MathHelper.ToRadians(definition.Heading);
            // The cross-track part of the offset from the runway point: for heading 90 it is the
            // north offset, and for heading 0 it is the east one.
            this.offLocalizerTotal += (float)Math.Abs(east * Math.Cos(angle) - north * Math.Sin(angle)) * dt;
            // Counts every frame, the roll included, so the mean covers the whole mission.
            this.approachTime += dt;
            if (this.landed)
            {
                this.rollDistance += state.GroundSpeed * dt;
                // The along-heading part of the same offset, kept at its latest value, so the
                // score uses the place where the aircraft stops.
                this.runwayLengthConsumed = (float)(east * Math.Sin(angle) + north * Math.Cos(angle));
            }
        }

        private void UpdateGForces(float dt)
        {
            for (var i = 0; i < this.gSensors.Length; ++i)
            {
                this.gSensors[i].Update(dt);
            }
        }
        #endregion Methods
    }
}

namespace Alvatec.InfiniteRunway
{
    public class SmoothLandingcriptEasy : SmoothLandingcript
    {
        public SmoothLandingcriptEasy()
        {
        }

        protected override void SetupGSensors()
        {
            base.SetupGSensors();
        }

        public override void SetStartPosition()
        {
            // Starts 1500 m out and 80 m up, at 35 m/s, with the gear already down.
            this.SetApproach(1500, 80, 35);
            InfiniteRunwayCore.Instance.Aircraft.GearState = GearState.Down;
        }
    }
}

namespace Alvatec.InfiniteRunway
{
    public class SmoothLandingcriptMedium : SmoothLandingcript
    {
        public SmoothLandingcriptMedium()
        {
        }

        protected override void SetupGSensors()
        {
            base.SetupGSensors();
        }

        public override void SetStartPosition()
        {
            // Starts 3000 m out and 160 m up, at 38 m/s, with the gear down.
            this.SetApproach(3000, 160, 38);
            InfiniteRunwayCore.Instance.Aircraft.GearState = GearState.Down;
        }
    }
}

namespace Alvatec.InfiniteRunway
{
    public class SmoothLandingcriptHard : SmoothLandingcript
    {
        public SmoothLandingcriptHard()
        {
        }

        protected override void SetupGSensors()
        {
            base.SetupGSensors();
        }

        public override void SetStartPosition()
        {
            // Starts 5000 m out and 300 m up, at 42 m/s; the gear is left as it is.
            this.SetApproach(5000, 300, 42);
        }
    }
}
