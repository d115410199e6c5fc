using System;
using System.Linq;
using Microsoft.Xna.Framework;
using InfiniteFlight.DataTypes;
using InfiniteFlight;
using LibNoise.Xna;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// Defines the normal free flight camera in the simulation, which allows the user to pan and rotate the normal
    /// from which they are viewing.
    /// </summary>
    public class FollowCamera : CameraBase
    {

        /// <summary>
        /// Identifies this camera by name. It must differ from the names of the other cameras, such
        /// as "LOCKED", so that lookups by name pick the right one.
        /// </summary>
        private const string cameraName = "NORMAL";

        /// <summary>
        /// This is the pan x value that accounts for panning the user is doing with a gesture.
        /// </summary>
        private float xDelta;

        /// <summary>
        /// This is the pan y value that accounts for panning the user is doing with a gesture.
        /// </summary>
        private float yDelta;

        /// <summary>
        /// The aircraft radius.
        /// </summary>
        private float aircraftRadius;

        /// <summary>
        /// The y angle.
        /// </summary>
        private float yAngle;

        /// <summary>
        /// The x angle.
        /// </summary>
        private float xAngle;

        /// <summary>
        /// The current difference.
        /// </summary>
        private float currentDiff;

        /// <summary>
        /// The last difference.
        /// </summary>
        private float lastDiff;

        /// <summary>
        /// The distance offset.
        /// </summary>
        private float distanceOffset;

        /// <summary>
        /// Called to create this instance of the camera into the simulation.
        /// </summary>
        public override void Create()
        {
            this.Name = cameraName;
            this.turbulencePerlin = new LibNoise.Xna.Generator.Perlin(1.5, 2, 0.5, 3, 5, QualityMode.Medium);
            this.aircraftRadius = Aircraft.Configuration.BoundingRadius;
        }

        /// <summary>
        /// Called to destroy the current camera in the simulation.
        /// </summary>
        public override void Destroy()
        {
            this.Deactivate();
        }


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
        /// The first pinch.
        /// </summary>
        private bool firstPinch = false;


        /// <summary>
        /// Pinches the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PinchActionEventArgs"/> instance containing the event data.</param>
        private void Pinched(object sender, PinchActionEventArgs e)
        {
            // Dragging swings the camera around the aircraft, a degree for every two pixels;
            // spreading two fingers brings it in, a tenth of the aircraft's size for ten pixels.
            this.AdjustByGesture(e, -MathHelper.Pi / 360, ref this.firstPinch, ref this.currentDiff, ref this.lastDiff);
        }

        /// <summary>
        /// Swings the camera around the aircraft (x to its right and y down, so the view turns left
        /// and up) and brings it in by z times the aircraft's size, no closer than the aircraft
        /// itself nor higher than overhead.
        /// </summary>
        public override void Adjust(float x, float y, float z)
        {
            this.xDelta = MathHelper.WrapAngle(this.xDelta + x);
            this.yDelta = MathHelper.Clamp(this.yDelta - y, -MathHelper.PiOver2, 1.3f);
            this.distanceOffset = MathHelper.Clamp(this.distanceOffset - z * this.aircraftRadius, -this.aircraftRadius, this.aircraftRadius * 20);
        }

        /// <summary>
        /// Deactivates the current camera.
        /// </summary>
        internal override void Deactivate()
        {
            if (this.Surface == null) return;
            this.Surface.Pinched -= this.Pinched;
            this.Surface.PinchedCompleted -= this.PinchedCompleted;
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
        }

        #region [--- Protected Methods ---]
        /// <summary>
        /// Forces the immediate camera update.
        /// </summary>
        protected override void ForceImmediateCameraUpdate()
        {
            this.Follow(1);
        }
        #endregion


        /// <summary>
        /// Updates the current camera state.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public override void Update(float dt)
        {
            this.time += dt;
            this.Follow(Math.Min(1, dt * 3));
        }

        /// <summary>
        /// The camera looks at the aircraft from behind its heading and a little above, the horizon
        /// kept level; it swings after the aircraft's turns, moving the share ease of the way each
        /// call. Turbulence, and the ground rolling by, shake it.
        /// </summary>
        private void Follow(float ease)
        {
            var transform = AircraftTransform;
            var target = transform.Translation;
            var forward = transform.Forward;
            float heading = (float)Math.Atan2(-forward.X, -forward.Z);
            this.xAngle = MathHelper.WrapAngle(this.xAngle + MathHelper.WrapAngle(heading + this.xDelta - this.xAngle) * ease);
            this.yAngle += (DefaultElevation + this.yDelta - this.yAngle) * ease;

            float distance = this.aircraftRadius * 2.5f + this.distanceOffset;
            var eye = target + new Vector3((float)(Math.Sin(this.xAngle) * Math.Cos(this.yAngle)), (float)Math.Sin(this.yAngle), (float)(Math.Cos(this.xAngle) * Math.Cos(this.yAngle))) * distance;

            var state = Aircraft.State;
            float shake = InfiniteRunwayCore.Instance.Atmosphere.TurbulenceFactor * 0.3f + (state.IsOnGround ? Math.Min(state.GroundSpeed / 40, 1) * 0.05f : 0);
            eye += new Vector3((float)this.turbulencePerlin.GetValue(this.time, 0, 0), (float)this.turbulencePerlin.GetValue(0, this.time, 0), (float)this.turbulencePerlin.GetValue(0, 0, this.time)) * shake;

            this.UpdateAltitude();
            eye.Y = Math.Max(eye.Y, this.minimumHeight);
            this.Position = eye;
            this.View = Matrix.CreateLookAt(eye, target, Vector3.Up);
        }

        /// <summary>
        /// The elevation of the view above the aircraft's horizon when the user has not turned it.
        /// </summary>
        private const float DefaultElevation = 0.17f;

        /// <summary>
        /// The lowest the eye may go.
        /// </summary>
        private float minimumHeight;

        /// <summary>
        /// Updates the minimum distance for the camera based on the altitude.
        /// </summary>
        public override void UpdateAltitude()
        {
            // The eye keeps a meter and a half above the ground under the aircraft.
            this.minimumHeight = Aircraft.GroundElevation + 1.5f;
        }

        #region [--- Private Members ---]
        /// <summary>
        /// The PID controller.
        /// </summary>
        private PIDController controller = null;

        /// <summary>
        /// The uniform perlin noise generator.
        /// </summary>
        private LibNoise.Xna.Generator.Perlin turbulencePerlin;

        /// <summary>
        /// The time.
        /// </summary>
        private float time;

        #endregion


    }
}
