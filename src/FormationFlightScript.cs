namespace Alvatec.InfiniteRunway
{
    using Alvatec.Framework;
    using Alvatec.InfiniteRunway.Core;
    using Alvatec.Scripting;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;

    /// <summary>
    /// Formation-flight mission. It keeps the player inside a box around another aircraft and then
    /// scores the landing.
    /// </summary>
    public class FormationFlightScript : InfiniteFlightScript
    {
        protected GSensor gSensor;
        protected InformationBubble bubble;
        protected SituationStartLocation runway;
        protected InformationBubble dataBubble;
        private static Model boundingBoxModel;
        private Color warningColor;
        private Color okColor;
        private Color errorColor;
        protected AircraftBase otherAircraft;
        /// <summary>
        /// True while the player aircraft is within the target box.
        /// </summary>
        protected bool InsideTarget;
        protected TargetBox targetBox;
        private RenderingContext context;
        private bool isLandedOutsideRunway;
        private string nextWaypointName;
        private bool monitorFormation;
        /// <summary>
        /// Time in and out of the box accumulate only while formation is monitored; the score uses
        /// both.
        /// </summary>
        private float timeOutOfBox;
        private float timeInBox;
        private float totalTime;
        private float initialSpeed;
        /// <summary>
        /// Trim and speed are captured at start to restore the initial state.
        /// </summary>
        private int initialTrim;
        /// <summary>
        /// Latched on touchdown so scoring runs once.
        /// </summary>
        private bool landed;
        private TimePreset timePreset;
        private Runway landingRunway;

        public bool landedOutsideRunway { set{} }
        public InformationBubble Bubble { set{} }
        public Coordinate NextWaypoint { set{} }
        public string NextWaypointName { set{} }
        public bool MonitorFormation { set{} }
        public float TimeOutOfBox { set{} }
        public float TimeInBox { set{} }
        public float TotalTime { set{} }
        public float InitialSpeed { set{} }
        public int InitialTrim { set{} }
        public bool Landed { set{} }
        public TimePreset TimePreset { set{} }
        public override SituationStartLocation Situation { get; }
        public Runway LandingRunway { set{} }

        /// <summary>
        /// Looks up the runway by airport code and identifier for the landing check.
        /// </summary>
        protected void SetLandingRunway(string airportICAO, string runwayIdentifier)
        {
        }

        public override void Start()
        {
        }

        public override void Update(float dt)
        {
        }

        private void AddAirplane()
        {
        }

        protected void AddLandingAction()
        {
        }

        /// <summary>
        /// Score derives from the time-in-box share of total time and the landing result.
        /// </summary>
        protected void ComputeScore()
        {
        }

        public override void SetStartPosition()
        {
        }

        public override void Render()
        {
        }

        private void RenderTrackRectangle()
        {
        }

        /// <summary>
        /// Draws the box's bounds, coloured by whether the player is inside.
        /// </summary>
        protected void RenderBox(TargetBox targetBox)
        {
        }

        public void Render(Model model, Matrix transformation, Matrix view, Matrix projection)
        {
        }

        /// <summary>
        /// Per-mesh draw using the model's bone transforms.
        /// </summary>
        private void RenderMesh(ref Matrix transformation, ref Matrix view, ref Matrix projection, Matrix[] transforms, ModelMesh mesh)
        {
        }

        protected override void OnCompleted()
        {
        }

        /// <summary>
        /// Crash, camera and pause handlers are subscribed in Start; remove them on completion.
        /// </summary>
        private void Aircraft_Crashed(object sender, EventArgs e)
        {
        }

        private void Instance_CameraChanged(object sender, EventArgs e)
        {
        }

        private void Instance_Paused(object sender, EventArgs e)
        {
        }

        private void UpdateBubbleState()
        {
        }
    }
}
