/*
 * Runs a formation mission. Start spawns a copy of the person's aircraft 100 m ahead as a leader,
 * flown by its autopilot and a flight plan, and sets the box to hold beside and behind it. Each
 * Update steps the leader, feeds the G sensor and tests the person's position in the leader's
 * frame, timing in-box and out-of-box while MonitorFormation is on. Touchdown stops the timing.
 * Once the person has stopped after landing, or has crashed, ComputeScore weighs box time and
 * landing softness and the mission completes; OnCompleted removes the leader and its event hooks.
 */
namespace Alvatec.InfiniteRunway
{
    using Alvatec.Framework;
    using Alvatec.InfiniteRunway.Aircrafts;
    using Alvatec.InfiniteRunway.Core;
    using Alvatec.InfiniteRunway.SceneryFeatures;
    using Alvatec.InfiniteRunway.UI;
    using Alvatec.Scripting;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Linq;

    public class FormationFlightScript : InfiniteFlightScript
    {
        /// <summary>
        /// Its MaxGForce grades the landing in ComputeScore.
        /// </summary>
        protected GSensor gSensor;
        protected InformationBubble bubble;
        protected SituationStartLocation runway;
        protected InformationBubble dataBubble;
        private static Microsoft.Xna.Framework.Graphics.Model boundingBoxModel;
        private Color warningColor;
        private Color okColor;
        private Color errorColor;
        protected AircraftBase otherAircraft;
        protected bool InsideTarget;
        protected TargetBox targetBox;
        private RenderingContext context;
        private bool isLandedOutsideRunway;
        private string nextWaypointName;
        private bool monitorFormation;
        private float timeOutOfBox;
        private float timeInBox;
        /// <summary>
        /// Sum of both box times while monitoring; while it is still 0, Update places the leader
        /// again, which is how the first frame is recognised.
        /// </summary>
        private float totalTime;
        private float initialSpeed;
        private int initialTrim;
        /// <summary>
        /// Set once, at touchdown or by a crash, and never cleared; it ends the timing and arms the
        /// landing action's condition.
        /// </summary>
        private bool landed;
        private TimePreset timePreset;
        private Runway landingRunway;
        private Airport landingAirport;

        /// <summary>
        /// The plan the leader flies; the handler each of its actions hands on to; whether it is
        /// scored over the long term.
        /// </summary>
        protected FlightPlan flightPlan = new FlightPlan();
        protected Action<ScriptAction> actionRemove;
        protected bool longTerm;

        /// <summary>
        /// The person's aircraft as the mission sets it up.
        /// </summary>
        protected MissionAircraft Instance { get; } = new MissionAircraft();

        /// <summary>
        /// The airport landed at: the landing runway's, else the one nearest where the flight
        /// was set up.
        /// </summary>
        protected Airport airport
        {
            get
            {
                var core = InfiniteRunwayCore.Instance;
                return this.landingAirport ?? core.AirportManager.GetNearestAirport(new Coordinate(core.CurrentSituation.StartLatitude, core.CurrentSituation.StartLongitude));
            }
        }

        public bool LandedOutsideRunway { get { return isLandedOutsideRunway; } set { isLandedOutsideRunway = value; } }
        public InformationBubble Bubble { get { return bubble; } set { bubble = value; } }
        public Coordinate NextWaypoint { get; set; }
        public string NextWaypointName { get { return nextWaypointName; } set { nextWaypointName = value; } }
        public bool MonitorFormation { get { return monitorFormation; } set { monitorFormation = value; } }
        public float TimeOutOfBox { get { return timeOutOfBox; } set { timeOutOfBox = value; } }
        public float TimeInBox { get { return timeInBox; } set { timeInBox = value; } }
        public float TotalTime { get { return totalTime; } set { totalTime = value; } }
        public float InitialSpeed { get { return initialSpeed; } set { initialSpeed = value; } }
        public int InitialTrim { get { return initialTrim; } set { initialTrim = value; } }
        public bool Landed { get { return landed; } set { landed = value; } }
        public TimePreset TimePreset { get { return timePreset; } set { timePreset = value; } }
        public override SituationStartLocation Situation { get; }
        public Runway LandingRunway { get { return landingRunway; } set { landingRunway = value; } }

        /// <summary>
        /// The leader, and the box the person keeps in, in the leader's frame: 30 m wide, 20 m
        /// high and 40 m long, 25 m to its right and 40 m behind it.
        /// </summary>
        public AircraftBase Leader { get { return otherAircraft; } }
        public TargetBox TargetBox { get { return targetBox; } }

        protected void SetLandingRunway(string airportICAO, string runwayIdentifier)
        {
            // Single throws unless exactly one airport has this ICAO code and exactly one of its
            // runways has this name.
            this.landingAirport = InfiniteRunwayCore.Instance.AirportManager.Airports.Single(a => a.Definition.ICAO == airportICAO);
            var definition = this.landingAirport.Definition.Runway.Single(r => r.Name == runwayIdentifier);
            this.landingRunway = new Runway(this.landingAirport.ElevationInMeters, new[] { definition }, definition.Name);
        }

        /// <summary>
        /// The leader joins ahead of the person and starts its plan; the time in and out of its
        /// box counts until the person lands.
        /// </summary>
        public override void Start()
        {
            var core = InfiniteRunwayCore.Instance;
            this.warningColor = Color.Orange;
            this.okColor = Color.LimeGreen;
            this.errorColor = Color.Red;
            this.gSensor = new GSensor { Name = "CG" };
            // Size (30, 20, 40) centred at (25, 0, 40) gives Min (10, -10, 20) and Max (40, 10,
            // 60) in the leader's frame, where +X is right and +Z is behind.
            this.targetBox = new TargetBox(new Vector3(30, 20, 40), new Vector3(25, 0, 40));
            this.dataBubble = new InformationBubble(new Rectangle(20, 90, 260, 50), "");
            this.Bubbles["data"] = this.dataBubble;
            this.initialSpeed = core.Aircraft.State.IndicatedAirspeedKts;
            // Stored as a whole percent, truncated: an axis value of 0.257 becomes 25.
            this.initialTrim = (int)(core.FlightCommands.ElevatorTrimAxis.Value * 100);
            this.AddAirplane();
            this.monitorFormation = true;
            // These three hooks are undone in OnCompleted.
            core.Aircraft.Crashed += this.Aircraft_Crashed;
            core.CameraChanged += this.Instance_CameraChanged;
            core.Paused += this.Instance_Paused;
            this.AddLandingAction();
        }

        /// <summary>
        /// The leader flies; the person is in its box or not, and the time counts.
        /// </summary>
        public override void Update(float dt)
        {
            var state = InfiniteRunwayCore.Instance.Aircraft.State;
            // Always the UserAircraft made by AddAirplane in Start.
            var leader = (UserAircraft)this.otherAircraft;
            // The first frame finds the person where the mission starts: the leader joins ahead.
            if (this.totalTime == 0)
                this.PlaceLeader();
            // The leader's state and geographic location are refreshed from its position before
            // its control axes ease and its own Update runs, so both see this frame's values.
            leader.UpdateAircraftState(dt);
            leader.State.Location = InfiniteRunwayCore.Instance.ToCoordinate(leader.State.Position);
            foreach (var axis in leader.FlightCommands.Axes)
                axis.Update(dt);
            leader.Update(dt);
            Feel(this.gSensor, dt);
            this.gSensor.Update(dt);
            // With no active waypoint, the last name and coordinate stay as they were.
            var active = this.flightPlan.ActiveWaypoint;
            if (active != null)
            {
                this.NextWaypoint = active.Coordinate;
                this.nextWaypointName = active.Name;
            }

            // The inverse of the leader's transform puts the person in the leader's frame: with
            // the leader unrotated at the origin, a person at (25, 0, 40) sits at the box's
            // centre.
            var local = Vector3.Transform(state.Position, Matrix.Invert(leader.State.Transformation));
            // The bounds are inclusive on all three axes.
            this.InsideTarget = local.X >= this.targetBox.Min.X && local.X <= this.targetBox.Max.X && local.Y >= this.targetBox.Min.Y && local.Y <= this.targetBox.Max.Y && local.Z >= this.targetBox.Min.Z && local.Z <= this.targetBox.Max.Z;
            if (this.monitorFormation)
            {
                this.totalTime += dt;
                if (this.InsideTarget)
                    this.timeInBox += dt;
                else
                    this.timeOutOfBox += dt;
                this.dataBubble.Text = string.Format(Strings.FormationTimes, this.timeInBox, this.timeOutOfBox);
            }
            // Only the first touchdown counts; no CurrentRunway at that moment means a landing off
            // a runway, which later zeroes the landing points.
            if (!this.landed && TouchedDown(state))
            {
                this.landed = true;
                this.monitorFormation = false;
                this.isLandedOutsideRunway = state.CurrentRunway == null;
            }
        }

        /// <summary>
        /// The leader: the same aircraft as the person's, 100 m ahead of it at its height, heading
        /// and speed, its autopilot holding them until its plan says otherwise.
        /// </summary>
        private void AddAirplane()
        {
            var core = InfiniteRunwayCore.Instance;
            var user = core.Aircraft;
            var leader = new UserAircraft(true);
            leader.Create(user.DataModel, core.PhysicsEngine, core.Atmosphere);
            // A FlightCommands object of its own, so the leader's axes are not the person's.
            leader.FlightCommands = new FlightCommands();
            leader.Systems.Autopilot.AircraftState = leader.State;
            core.AddAircraft(leader);
            this.otherAircraft = leader;
            this.flightPlan.Aircraft = leader;
            this.flightPlan.Autoflight = true;
            this.PlaceLeader();
        }

        private void PlaceLeader()
        {
            var user = InfiniteRunwayCore.Instance.Aircraft;
            var leader = (UserAircraft)this.otherAircraft;
            leader.GroundElevation = user.GroundElevation;
            var transform = user.State.Transformation;
            // Forward is the person's nose direction, so the leader starts 100 m straight ahead.
            var position = transform.Translation + transform.Forward * 100;
            // The Y passed is the height above the person's ground elevation, less the
            // configuration's ResetAltitudeOffset; heading and speed are copied so the two fly
            // alike from the start.
            leader.ResetPosition(new Vector3(position.X, position.Y - user.GroundElevation - leader.Configuration.ResetAltitudeOffset, position.Z), user.State.HeadingTrue, user.State.Velocity);
            leader.GearState = user.GearState;
            // Refreshes the state at once so the autopilot targets below read the new position.
            leader.UpdateAircraftState(0);
            leader.State.Location = InfiniteRunwayCore.Instance.ToCoordinate(leader.State.Position);
            // Its autopilot is its pilot: it holds the height, heading and speed it joined at, and
            // never lets go.
            var autopilot = leader.Systems.Autopilot;
            // Metres to feet: 1000 m MSL holds 3281 ft.
            autopilot.TargetAltitude = leader.State.AltitudeMSL * 3.28084f;
            autopilot.TargetHeading = leader.State.HeadingMagnetic;
            // The factor turns m/s into knots: 100 becomes 194.4.
            autopilot.TargetSpeed = user.State.Velocity * 1.943844f;
            autopilot.EnableAltitude = autopilot.EnableHeading = autopilot.EnableSpeed = true;
            autopilot.DisableAutoDisengage = true;
            autopilot.Enabled = true;
        }

        /// <summary>
        /// The mission ends with the person stopped on the ground.
        /// </summary>
        protected void AddLandingAction()
        {
            var state = InfiniteRunwayCore.Instance.Aircraft.State;
            InfiniteRunwayGame.StartAction<ScriptAction>(a =>
            {
                // Polled by the action; a ground speed under 1 counts as stopped.
                a.Condition = (action, dt) => this.landed && state.GroundSpeed < 1;
                a.Completed += action =>
                {
                    // Scored first so the score exists before Complete runs.
                    this.ComputeScore();
                    this.Complete();
                };
            });
        }

        protected void ComputeScore()
        {
            // Share of the monitored time spent inside the box, 0 when nothing was timed.
            float share = this.totalTime > 0 ? this.timeInBox / this.totalTime : 0;
            // Landing grade from peak G: 1.0 g or less gives 1, 1.75 g gives 0.5, and 2.5 g or
            // more gives 0; a landing off a runway gives 0.
            float landing = this.isLandedOutsideRunway ? 0 : MathHelper.Clamp((2.5f - this.gSensor.MaxGForce) / 1.5f, 0, 1);
            // E.g. 80% in the box and a 1.6 g landing: 700 × 0.8 + 300 × 0.6 = 740.
            this.Score = (float)Math.Round(700 * share + 300 * landing);
        }

        public override void SetStartPosition()
        {
        }

        public override void Render()
        {
            this.RenderTrackRectangle();
        }

        /// <summary>
        /// The box the person keeps in, while the formation is flown.
        /// </summary>
        private void RenderTrackRectangle()
        {
            // Drawn only while timing runs and a leader exists.
            if (this.monitorFormation && this.otherAircraft != null)
                this.RenderBox(this.targetBox);
        }

        protected void RenderBox(TargetBox targetBox)
        {
            var core = InfiniteRunwayCore.Instance;
            // Nothing to draw into without scenery or a camera.
            if (core.Earth == null || core.CurrentCamera == null)
                return;
            // Scales to the box's size, moves it to its centre, then carries it with the leader,
            // so the box follows every turn.
            var world = Matrix.CreateScale(targetBox.Max - targetBox.Min) * Matrix.CreateTranslation((targetBox.Min + targetBox.Max) / 2) * this.otherAircraft.State.Transformation;
            core.Earth.RenderBox(world, this.BoxColor, core.CurrentCamera);
        }

        /// <summary>
        /// Green inside the box, orange within half its size of it, red further away.
        /// </summary>
        public Color BoxColor
        {
            get
            {
                if (this.InsideTarget)
                    return this.okColor;
                var local = Vector3.Transform(InfiniteRunwayCore.Instance.Aircraft.State.Position, Matrix.Invert(this.otherAircraft.State.Transformation));
                // Half the size on each side: margins of (15, 10, 20) widen the orange zone to X
                // -5..55, Y -20..20 and Z 0..80.
                var margin = (this.targetBox.Max - this.targetBox.Min) / 2;
                bool near = local.X >= this.targetBox.Min.X - margin.X && local.X <= this.targetBox.Max.X + margin.X && local.Y >= this.targetBox.Min.Y - margin.Y && local.Y <= this.targetBox.Max.Y + margin.Y && local.Z >= this.targetBox.Min.Z - margin.Z && local.Z <= this.targetBox.Max.Z + margin.Z;
                return near ? this.warningColor : this.errorColor;
            }
        }

        public void Render(Microsoft.Xna.Framework.Graphics.Model model, Matrix transformation, Matrix view, Matrix projection)
        {
            var transforms = new Matrix[model.Bones.Count];
            // Absolute bone transforms let each mesh be placed by its parent bone.
            model.CopyAbsoluteBoneTransformsTo(transforms);
            foreach (var mesh in model.Meshes)
                this.RenderMesh(ref transformation, ref view, ref projection, transforms, mesh);
        }

        private void RenderMesh(ref Matrix transformation, ref Matrix view, ref Matrix projection, Matrix[] transforms, ModelMesh mesh)
        {
            // The foreach casts every effect, so each one must be a BasicEffect.
            foreach (BasicEffect effect in mesh.Effects)
            {
                effect.World = transforms[mesh.ParentBone.Index] * transformation;
                effect.View = view;
                effect.Projection = projection;
            }
            mesh.Draw();
        }

        protected override void OnCompleted()
        {
            var core = InfiniteRunwayCore.Instance;
            core.Aircraft.Crashed -= this.Aircraft_Crashed;
            core.CameraChanged -= this.Instance_CameraChanged;
            core.Paused -= this.Instance_Paused;
            this.monitorFormation = false;
            core.RemoveAircraft(this.otherAircraft, false);
            ((UserAircraft)this.otherAircraft).Destroy();
            this.ShowMessage(string.Format(Strings.FormationScore, this.Score, this.timeInBox, this.timeOutOfBox), "");
        }

        private void Aircraft_Crashed(object sender, EventArgs e)
        {
            // A crash counts as a landing off a runway: the landing points are 0 and only the time
            // share scores.
            this.landed = true;
            this.isLandedOutsideRunway = true;
            this.ComputeScore();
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
            // The times bubble hides while paused or once timing stops; camera changes and pauses
            // both re-evaluate it.
            this.dataBubble.SetHidden(InfiniteRunwayCore.Instance.IsPaused || !this.monitorFormation);
        }
    }
}
