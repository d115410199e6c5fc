using System;
using Microsoft.Xna.Framework;
using InfiniteFlight.DataTypes;
using InfiniteFlight;
using LibNoise.Xna;
using Alvatec.Framework;
using ProtoBuf;
using Microsoft.Xna.Framework.Input;
using System.ComponentModel;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// Defines a single camera of the total onboard camera with its own free look state.
    /// </summary>
    public class OnboardSubCamera : CameraBase
    {
        /// <summary>
        /// Gets or sets the local rotation.
        /// </summary>
        /// <value>
        /// The local rotation.
        /// </value>
        public Matrix LocalRotation
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the local translation.
        /// </summary>
        /// <value>
        /// The local translation.
        /// </value>
        public Matrix LocalTranslation
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the local transform.
        /// </summary>
        /// <value>
        /// The local transform.
        /// </value>
        public Matrix LocalTransform
        {
            get; set;
        }

        /// <summary>
        /// This is the pan x value that accounts for panning the user is doing with a gesture.
        /// </summary>
        private float xDelta;
        /// <summary>
        /// This is the pan y value that accounts for panning the user is doing with a gesture.
        /// </summary>
        private float yDelta;
        /// <summary>
        /// The y angle.
        /// </summary>
        private float yAngle;
        /// <summary>
        /// The x angle.
        /// </summary>
        private float xAngle;
        /// <summary>
        /// The default fov.
        /// </summary>
        private float defaultFov;
        /// <summary>
        /// The current difference.
        /// </summary>
        private float currentDiff;
        /// <summary>
        /// The last difference.
        /// </summary>
        private float lastDiff;

        /// <summary>
        /// The definition associated with this camera.
        /// </summary>
        private AircraftCameraDefinition cameraDefinition;

        /// <summary>
        /// Initializes a new instance of the <see cref="OnboardSubCamera"/> class.
        /// </summary>
        /// <param name="definition">The definition.</param>
        public OnboardSubCamera(AircraftCameraDefinition definition)
        {
            this.cameraDefinition = definition;
            this.Name = definition.CameraName;
            this.defaultFov = this.targetFov;
        }

        /// <summary>
        /// Handles the PropertyChanged event of the camera control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void camera_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Reset(false);
        }

        /// <summary>
        /// Called to create this instance of the camera into the simulation.
        /// </summary>
        public override void Create()
        {
            this.airShakeNoise = new LibNoise.Xna.Generator.Perlin(4, 2, 0.5, 2, 21, QualityMode.Medium);
            this.groundShakeNoise = new LibNoise.Xna.Generator.Perlin(9, 2, 0.5, 2, 23, QualityMode.Medium);
            this.cameraDefinition.PropertyChanged += this.camera_PropertyChanged;
            this.Reset(false);
        }

        /// <summary>
        /// Called to destroy the current camera in the simulation.
        /// </summary>
        public override void Destroy()
        {
            this.cameraDefinition.PropertyChanged -= this.camera_PropertyChanged;
            this.Deactivate();
        }


        /// <summary>
        /// The first pinch.
        /// </summary>
        private bool firstPinch = false;

        /// <summary>
        /// Pinch zoom is meant to keep the field of view between MinFov and MaxFov, in degrees.
        /// </summary>
        private float MinFov = 20;

        private float MaxFov = 100;

        /// <summary>
        /// The starting field of view of 60 degrees sits inside the 20 to 100 range, and is the
        /// value the view eases toward.
        /// </summary>
        private float targetFov = 60;

        /// <summary>
        /// The view eases toward these target angles instead of jumping to them. A value of zero
        /// means the camera looks straight ahead along the defined view.
        /// </summary>
        private float targetXAngle = 0;
        private float targetYAngle = 0;

        /// <summary>
        /// Pinches the completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void PinchedCompleted(object sender, EventArgs e)
        {
            this.firstPinch = true;
        }

        /// <summary>
        /// Pinches the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PinchActionEventArgs"/> instance containing the event data.</param>
        private void Pinched(object sender, PinchActionEventArgs e)
        {
            // Dragging turns the view the other way, so the scene follows the finger; spreading
            // two fingers narrows the view, a degree for every four pixels.
            this.AdjustByGesture(e, MathHelper.ToRadians(this.targetFov) / UiDevice.Instance.ScreenHeight, ref this.firstPinch, ref this.currentDiff, ref this.lastDiff);
        }

        /// <summary>
        /// Turns the view (x to the left, y up; radians) no further than the definition's
        /// MaxAngleX and MaxAngleY (degrees) from its own angles, and zooms it in by z times 25
        /// degrees, within MinFov and MaxFov.
        /// </summary>
        public override void Adjust(float x, float y, float z)
        {
            var definition = this.cameraDefinition;
            this.targetXAngle = MathHelper.Clamp(this.targetXAngle + MathHelper.ToDegrees(x), definition.AngleX - definition.MaxAngleX, definition.AngleX + definition.MaxAngleX);
            this.targetYAngle = MathHelper.Clamp(this.targetYAngle + MathHelper.ToDegrees(y), definition.AngleY - definition.MaxAngleY, definition.AngleY + definition.MaxAngleY);
            this.targetFov = MathHelper.Clamp(this.targetFov - z * 25, this.MinFov, this.MaxFov);
        }


        /// <summary>
        /// Deactivates the current camera.
        /// </summary>
        internal override void Deactivate()
        {
            if (this.Surface == null) return;
            this.Surface.Pinched -= this.Pinched;
            this.Surface.PinchedCompleted -= this.PinchedCompleted;
            this.Surface.FingerDoubleTap -= this.Tapped;
        }

        /// <summary>
        /// Activates the current camera.
        /// </summary>
        internal override void Activate()
        {
            this.firstPinch = true;
            if (this.Surface == null) return;
            this.Surface.Pinched += this.Pinched;
            this.Surface.PinchedCompleted += this.PinchedCompleted;
            this.Surface.FingerDoubleTap += this.Tapped;
        }

        /// <summary>
        /// Tappeds the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void Tapped(object sender, EventArgs e)
        {
            this.Reset(true);
        }

        #region [--- Protected Methods ---]

        /// <summary>
        /// Back to the definition's place, angles and the default field of view: eased there, or
        /// at once.
        /// </summary>
        public void Reset(bool animate)
        {
            this.targetXAngle = this.cameraDefinition.AngleX;
            this.targetYAngle = this.cameraDefinition.AngleY;
            this.targetFov = this.defaultFov;
            if (!animate) this.ForceImmediateCameraUpdate();
        }

        public override void Reset()
        {
            this.Reset(false);
        }

        protected override void ForceImmediateCameraUpdate()
        {
            this.xAngle = this.targetXAngle;
            this.yAngle = this.targetYAngle;
            this.FieldOfView = this.targetFov;
            if (Aircraft != null) this.Look(0, 0);
        }

        /// <summary>
        /// The eye at its place in the aircraft, shifted by the g-offsets and turned by its angles
        /// and the shake (degrees).
        /// </summary>
        private void Look(float shakeX, float shakeY)
        {
            this.LocalTranslation = Matrix.CreateTranslation(this.cameraDefinition.Position + new Vector3(this.sideGOffset, this.gOffset, 0));
            this.LocalRotation = Matrix.CreateRotationX(MathHelper.ToRadians(this.yAngle + shakeY)) * Matrix.CreateRotationY(MathHelper.ToRadians(this.xAngle + shakeX));
            this.LocalTransform = this.LocalRotation * this.LocalTranslation;
            this.SetWorld(this.LocalTransform * AircraftTransform);
        }


        #endregion


        /// <summary>
        /// The time.
        /// </summary>
        private float time = 0;


        /// <summary>
        /// Updates the current camera state.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public override void Update(float dt)
        {
            this.time += dt;
            float ease = Math.Min(1, dt * 6);
            this.xAngle += (this.targetXAngle - this.xAngle) * ease;
            this.yAngle += (this.targetYAngle - this.yAngle) * ease;
            this.FieldOfView += (this.targetFov - this.FieldOfView) * ease;

            var state = Aircraft.State;
            var head = HeadOffset(state);
            this.sideGOffset += (head.X - this.sideGOffset) * ease;
            this.gOffset += (head.Y - this.gOffset) * ease;

            // The shake, in degrees, grows with the airspeed in the air and with the speed over
            // the ground while rolling, as much as the camera's ShakeRatio lets it; the noise is
            // sampled thirty times a second.
            this.timeSinceLastNoiseUpdate += dt;
            if (this.timeSinceLastNoiseUpdate >= 1 / 30f)
            {
                this.timeSinceLastNoiseUpdate = 0;
                var noise = state.IsOnGround ? this.groundShakeNoise : this.airShakeNoise;
                float amplitude = (state.IsOnGround ? this.groundShakeInterpolator.GetY(state.GroundSpeedKts) : this.airShakeInterpolator.GetY(state.IndicatedAirspeedKts)) * this.cameraDefinition.ShakeRatio;
                this.shake = new Vector2((float)noise.GetValue(this.time, 0, 0), (float)noise.GetValue(0, this.time, 0)) * amplitude;
            }
            this.Look(this.shake.X, this.shake.Y);
        }

        /// <summary>
        /// The last shake sampled (degrees across and up).
        /// </summary>
        private Vector2 shake;

        /// <summary>
        /// The air shake noise.
        /// </summary>
        LibNoise.Xna.Generator.Perlin airShakeNoise = null;

        /// <summary>
        /// The ground shake noise.
        /// </summary>
        LibNoise.Xna.Generator.Perlin groundShakeNoise = null;

        /// <summary>
        /// The time since last noise update.
        /// </summary>
        float timeSinceLastNoiseUpdate = 0;

        /// <summary>
        /// The air shake interpolater.
        /// </summary>
        Alvatec.Framework.TableInterpolator airShakeInterpolator = Constants.AircraftShakeAirModel;

        /// <summary>
        /// The ground shake interpolater.
        /// </summary>
        Alvatec.Framework.TableInterpolator groundShakeInterpolator = Constants.AircraftShakeGroundModel;

        /// <summary>
        /// The g offset.
        /// </summary>
        public float gOffset = 0;
        /// <summary>
        /// The side g offset.
        /// </summary>
        public float sideGOffset = 0;

        /// <summary>
        /// Updates the minimum distance for the camera based on the altitude.
        /// </summary>
        public override void UpdateAltitude()
        {

        }

    }
}
