using System;
using Microsoft.Xna.Framework;
using InfiniteFlight.DataTypes;
using InfiniteFlight.Enums;
using InfiniteFlight.Extensions;
using InfiniteFlight;
using LibNoise.Xna;
using Alvatec.Framework;
using ProtoBuf;
using InfiniteFlight.DataTypes.Settings;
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
            set { }
        }

        /// <summary>
        /// Gets or sets the local translation.
        /// </summary>
        /// <value>
        /// The local translation.
        /// </value>
        public Matrix LocalTranslation
        {
            set { }
        }

        /// <summary>
        /// Gets or sets the local transform.
        /// </summary>
        /// <value>
        /// The local transform.
        /// </value>
        public Matrix LocalTransform
        {
            set { }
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

        }

        /// <summary>
        /// Handles the PropertyChanged event of the camera control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void camera_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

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

        }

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

        /// <summary>
        /// Tappeds the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void Tapped(object sender, EventArgs e)
        {

        }

        #region [--- Protected Methods ---]

        public void Reset(bool animate)
        {

        }

        public override void Reset()
        {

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
        }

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
