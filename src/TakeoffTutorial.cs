using System;
using Microsoft.Xna.Framework;
using InfiniteFlight.DataTypes;
using Alvatec.Scripting;
using Alvatec.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Input;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Defines instructions for the Takeoff tutorial.
    /// </summary>
    public class TakeoffTutorial : LessonBase
    {
        private InformationBubble pitchBubble;

        private InformationBubble airspeedBubble;

        /// <summary>
        /// Eases the throttle toward its target during the guided takeoff instead of stepping it.
        /// </summary>
        private Alvatec.Framework.FloatInterpolator throttleInterpolator;

        /// <summary>
        /// The airspeed from the previous update, kept so the change between updates can be
        /// measured.
        /// </summary>
        private float lastAirspeed;

        /// <summary>
        /// The warning and error colours hold the same values, so the lesson cannot tell the two
        /// states apart by colour alone.
        /// </summary>
        private Color warningColor = new Color(215, 19, 19);

        /// <summary>
        /// Shown when the lesson's checks are within range.
        /// </summary>
        private Color okColor = new Color(112, 168, 121);

        private Color errorColor = new Color(215, 19, 19);

        public override SituationStartLocation Situation
        {
            // The takeoff lesson always begins with the aircraft parked at a gate, so the lesson
            // flow has to cover the taxi out before the takeoff roll.
            get { return SituationStartLocation.AtGate; }
        }

        /// <summary>
        /// Handles the action to take when the lesson has been completed signalling it should go
        /// to the next lesson in the series.
        /// </summary>
        protected override void OnCompleted()
        {

        }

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

        /// <summary>
        /// Updates the lesson state.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public override void Update(float dt)
        {

        }

        /// <summary>
        /// Called when the lesson is ready to start.  At this point your lesson can setup any
        /// variables or conditions it needs to complete.
        /// </summary>
        public override void Start()
        {

        }

        private void HideBubbles()
        {

        }

        private void ShowBubbles()
        {

        }

        private void AddTakeoffActions()
        {

        }

        public override void Render()
        {

        }

        private void UpdateAutopilot(float dt)
        {

        }
    }
}
