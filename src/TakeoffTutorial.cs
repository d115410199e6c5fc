using System;
using Microsoft.Xna.Framework;
using InfiniteFlight.DataTypes;
using Alvatec.Scripting;
using Alvatec.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Input;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;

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
        /// The heading of the runway the lesson takes off from.
        /// </summary>
        private float runwayHeading;

        /// <summary>
        /// The readouts show from the rotation on.
        /// </summary>
        private bool showReadouts;

        /// <summary>
        /// Handles the action to take when the lesson has been completed signalling it should go
        /// to the next lesson in the series.
        /// </summary>
        protected override void OnCompleted()
        {
            var core = InfiniteRunwayCore.Instance;
            core.Aircraft.Crashed -= this.Aircraft_Crashed;
            core.CameraChanged -= this.Instance_CameraChanged;
            core.Paused -= this.Instance_Paused;
            this.HideBubbles();
            this.Bubbles["hint"].SetHidden(true);
            InfiniteRunwayGame.ClearTutorialActions();
            this.ShowMessage(Strings.TakeoffDone, 0.0f);
        }

        private void Aircraft_Crashed(object sender, EventArgs e)
        {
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

        /// <summary>
        /// The readouts show while the lesson flies, not while it is paused.
        /// </summary>
        private void UpdateBubbleState()
        {
            if (InfiniteRunwayCore.Instance.IsPaused || this.IsCompleted || !this.showReadouts)
                this.HideBubbles();
            else
                this.ShowBubbles();
        }

        /// <summary>
        /// Updates the lesson state.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public override void Update(float dt)
        {
            base.Update(dt);
            this.UpdateAutopilot(dt);
            this.Bubbles["hint"].AutoHide(dt);
            var state = InfiniteRunwayCore.Instance.Aircraft.State;
            this.pitchBubble.Text = string.Format(Strings.PitchFormat, state.Pitch);
            this.pitchBubble.TextColor = state.Pitch > 15 ? this.errorColor : state.Pitch > 10 ? this.warningColor : this.okColor;
            this.airspeedBubble.Text = string.Format(Strings.AirspeedFormat, state.IndicatedAirspeedKts);
            // Losing speed in the climb is the warning sign.
            this.airspeedBubble.TextColor = state.IndicatedAirspeedKts < 55 && !state.IsOnGround ? this.errorColor : state.IndicatedAirspeedKts < this.lastAirspeed - 0.05f ? this.warningColor : this.okColor;
            this.lastAirspeed = state.IndicatedAirspeedKts;
        }

        /// <summary>
        /// Called when the lesson is ready to start.  At this point your lesson can setup any
        /// variables or conditions it needs to complete.
        /// </summary>
        public override void Start()
        {
            var core = InfiniteRunwayCore.Instance;
            this.runwayHeading = core.CurrentSituation.StartHeading;
            base.Start();
            this.pitchBubble = new InformationBubble(new Rectangle(20, 90, 220, 50), "");
            this.airspeedBubble = new InformationBubble(new Rectangle(20, 150, 220, 50), "");
            this.Bubbles["pitch"] = this.pitchBubble;
            this.Bubbles["airspeed"] = this.airspeedBubble;
            this.Bubbles["hint"] = new InformationBubble(new Rectangle(262, 90, 500, 70), "");
            this.HideBubbles();
            this.throttleInterpolator = new Alvatec.Framework.FloatInterpolator(0, 0.3f);
            core.Aircraft.Crashed += this.Aircraft_Crashed;
            core.CameraChanged += this.Instance_CameraChanged;
            core.Paused += this.Instance_Paused;
            this.AddTakeoffActions();
        }

        private void HideBubbles()
        {
            this.pitchBubble.SetHidden(true);
            this.airspeedBubble.SetHidden(true);
        }

        private void ShowBubbles()
        {
            this.pitchBubble.SetHidden(false);
            this.airspeedBubble.SetHidden(false);
        }

        /// <summary>
        /// The steps, one after the other: each shows its hint and highlights its control, and
        /// ends once the person has held what it asks for its time.
        /// </summary>
        private void AddTakeoffActions()
        {
            var state = InfiniteRunwayCore.Instance.Aircraft.State;
            this.AddStep(Strings.TakeoffTaxi, "throttleSlider", 1, a => state.GroundSpeed > 3, () =>
            this.AddStep(Strings.TakeoffLineUp, "rudderSlider", 2, a => Math.Abs((state.HeadingTrue - this.runwayHeading + 540) % 360 - 180) < 20, () =>
            {
                // The lesson opens the throttle for the roll and keeps the aircraft on the runway.
                this.throttleInterpolator.Value = InfiniteRunwayCore.Instance.FlightCommands.ThrottleAxis.Value;
                this.throttleInterpolator.Target = 1;
                this.AddStep(Strings.TakeoffRotate, "joystick", 2, a => !state.IsOnGround, () =>
                {
                    this.throttleInterpolator.Target = 0.8f;
                    this.showReadouts = true;
                    this.AddStep(Strings.TakeoffClimb, "joystick", 3, a => state.AltitudeAGL > 150, this.Complete);
                });
            }));
        }

        /// <summary>
        /// A step of the lesson: its hint shows in its bubble and its control is highlighted;
        /// done follows once the validation has held for the time.
        /// </summary>
        private void AddStep(string hint, string control, float time, Func<TutorialScriptActionBase, bool> validation, Action done)
        {
            InfiniteRunwayGame.StartAction<TutorialScriptActionBase>(a =>
            {
                var step = (TutorialScriptActionBase)a;
                // A moment after the one before, and after the lesson has set itself up.
                step.StartTime = 0.2f;
                step.ValueReachedTimeout = time;
                step.ValidationFunction = validation;
                step.Started = s =>
                {
                    this.ShowMessage(hint);
                    this.Bubbles["hint"].Text = hint;
                    this.Bubbles["hint"].SetHidden(false);
                    if (InfiniteRunwayGame.Instance != null && UIManager.Instance != null && UIManager.Instance.Root is ContainerControl root && root.FindControl(control) != null)
                        HighlightControl(control);
                };
                step.Completed += s => done();
            });
        }

        public override void Render()
        {
            this.UpdateBubbleState();
        }

        /// <summary>
        /// While the lesson has the throttle it eases it to its target, and the autopilot holds
        /// the runway's heading on the ground.
        /// </summary>
        private void UpdateAutopilot(float dt)
        {
            if (this.throttleInterpolator.Target == 0)
                return;
            var core = InfiniteRunwayCore.Instance;
            core.FlightCommands.ThrottleAxis.OverrideValue = this.throttleInterpolator.Update(dt);
            var autopilot = core.Aircraft.Systems.Autopilot;
            if (core.Aircraft.State.IsOnGround)
            {
                autopilot.TargetHeading = this.runwayHeading;
                autopilot.EnableHeading = true;
                autopilot.DisableAutoDisengage = true;
                if (!autopilot.Enabled)
                    autopilot.Enabled = true;
            }
            else if (autopilot.DisableAutoDisengage)
            {
                autopilot.DisableAutoDisengage = false;
                autopilot.Enabled = false;
            }
        }
    }
}
