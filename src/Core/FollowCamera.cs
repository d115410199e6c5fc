using System;
using System.Linq;
using Microsoft.Xna.Framework;
using InfiniteFlight.DataTypes;
using InfiniteFlight.Enums;
using InfiniteFlight.Extensions;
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
            
        }

        /// <summary>
        /// Called to destroy the current camera in the simulation.
        /// </summary>
        public override void Destroy()
        {

        }


        /// <summary>
        /// Pinches the completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void PinchedCompleted(object sender, EventArgs e)
        {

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

        }

        /// <summary>
        /// Deactivates the current camera.
        /// </summary>
        internal override void Deactivate()
        {

        }

        /// <summary>
        /// Activates the current camera.
        /// </summary>
        internal override void Activate()
        {

        }

        #region [--- Protected Methods ---]
        /// <summary>
        /// Forces the immediate camera update.
        /// </summary>
        protected override void ForceImmediateCameraUpdate()
        {

        }
        #endregion


        /// <summary>
        /// Updates the current camera state.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public override void Update(float dt)
        {
        }

        /// <summary>
        /// Updates the minimum distance for the camera based on the altitude.
        /// </summary>
        public override void UpdateAltitude()
        {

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
