#region Using directives

using System;
using Alvatec.Scripting;
using Alvatec.InfiniteRunway.Aircrafts;
using Alvatec.Framework;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;
using Alvatec.InfiniteRunway.Core.Synchronization;
using Alvatec.InfiniteRunway.SceneryFeatures;
using Microsoft.Xna.Framework.Audio;

#endregion

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Smooth landing mission. It finds the airport around the airport definition and picks the
    /// runway flagged as the best variation.
    /// </summary>
    public class SmoothLandingcript : InfiniteFlightScript
    {
        #region Fields

        InformationBubble[] gForcesBubbles;
        GSensor[] gSensors;

        Airport airport;
        InformationBubble bubble;
        float total;
        AirportDefinition airportDefinition;
        Runway runway;

        bool firstRun;

        protected TimePreset TimePreset;

        float offLocalizerTotal;

        float rollDistance;
        float runwayLengthConsumed;

        bool landedOutsideRunway;
        bool landed;
        protected SituationStartLocation startLocation;

        Color warningColor;
        Color okColor;
        Color errorColor;

        #endregion Fields ¥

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

        #endregion Properties ¥

        #region Constructors

        public SmoothLandingcript()
        {
        }

        #endregion Constructors ¥

        #region Methods

        protected override void OnCompleted()
        {
        }

        private void Aircraft_Crashed(object sender, EventArgs e)
        {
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
        }

        public override void Start()
        {
            foreach(var e in this.Bubbles.Values)
            {
                e.SetHidden(false);
            }

            this.RemoteBubbles = this.Bubbles;

            this.bubble.SetHidden(true);

            var airports = new List<SceneryFeature>();
            Scenery.Instance.GetFeatures("airport", this.airportDefinition.MinX, this.airportDefinition.MinY, this.airportDefinition.MaxX, this.airportDefinition.MaxY, airports);
            // Throws when the airport layer search returns nothing.
            this.airport = airports[0] as Airport;

            for (var i = 0; i < this.airportDefinition.Runway.Count; i++)
            {
                var runwayDefinition = this.airportDefinition.Runway[i];
                // If several runways carry the flag, the last one wins; the continue does not end
                // the loop.
                if ((runwayDefinition.Variations & Runway.BestVariationFlag) != 0)
                {
                    this.runway = new Runway(airport.ElevationInMeters, new List<Reference> { runwayDefinition }.ToArray(), runwayDefinition.Name);

                    continue;
                }
            }

            // Subclasses choose the sensors; UpdateGForces updates every entry in gSensors.
            this.SetupGSensors();

            this.bubble.SetHidden(true);

            // The start time is stored in UTC ticks before mission completion availability is
            // recomputed.
            GameManager.Instance.World.User.AircraftData.LastMissionStarted = DateTime.UtcNow.Ticks;
            GameManager.Instance.World.User.AircraftData.RecomputeMissionCompletedAvailability(Name);

            this.SetupAdvisoryMessages(new string[]
            {
                "LANDING_WELCOME_MESSAGE",
                "LANDING_BRIEFING_MESSAGE",
                "LANDING_IMPOSSIBLE_INSTRUCTIONS"
            });

            this.StartSettings();

            this.advisoryHeader.Reset();

            // Spectators do not get the briefing message.
            if (GameManager.Instance.PlayMode != PlayMode.Spectator)
            {
                this.advisoryDisplay.TrySetCurrentMessage("LANDING_BRIEFING_MESSAGE");
            }
        }

        protected virtual void SetupGSensors()
        {
        }

        private void ComputeScore()
        {

        }

        private void UpdateLocalizerDiff(float dt)
        {

        }

        private void UpdateGForces(float dt)
        {
            for (var i = 0; i < this.gSensors.Length; ++i)
            {
                this.gSensors[i].Update(dt);
            }
        }
        #endregion Methods ¥
    }
}

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Easy landing variant. It overrides the sensor set-up and the start position.
    /// </summary>
    public class SmoothLandingcriptEasy : SmoothLandingcript
    {
        public SmoothLandingcriptEasy()
        {
        }

        protected override void SetupGSensors()
        {
        }

        public override void SetStartPosition()
        {
        }
    }
}

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Medium landing variant. It overrides the sensor set-up and the start position.
    /// </summary>
    public class SmoothLandingcriptMedium : SmoothLandingcript
    {
        public SmoothLandingcriptMedium()
        {
        }

        protected override void SetupGSensors()
        {
        }

        public override void SetStartPosition()
        {
        }
    }
}

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Hard landing variant. It overrides the sensor set-up and the start position.
    /// </summary>
    public class SmoothLandingcriptHard : SmoothLandingcript
    {
        public SmoothLandingcriptHard()
        {
        }

        protected override void SetupGSensors()
        {
        }

        public override void SetStartPosition()
        {
        }
    }
}
