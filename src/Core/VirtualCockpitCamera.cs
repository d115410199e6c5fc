namespace Alvatec.InfiniteRunway.Core
{
    using Microsoft.Xna.Framework;
    using ProtoBuf;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Cockpit camera that turns the view with drag and zooms the field of view with pinch.
    /// </summary>
    public class VirtualCockpitCamera : CameraBase
    {
        private const string cameraName = "COCKPIT";
        private float xDelta;
        private float yDelta;
        private float yAngle;
        private float xAngle;
        private float defaultFov;
        /// <summary>
        /// Pinch distances for this and the previous event; their change drives zoom.
        /// </summary>
        private float currentDiff;
        private float lastDiff;
        /// <summary>
        /// Set at pinch start so the first event only records a distance and applies no jump.
        /// </summary>
        private bool firstPinch;
        /// <summary>
        /// Zoom range; targetFov must stay within it.
        /// </summary>
        private float MinFov;
        private float MaxFov;
        private float targetFov;
        private float targetXAngle;
        private float targetYAngle;
        /// <summary>
        /// Offsets that shift the view with vertical and lateral g-load.
        /// </summary>
        public float gOffset;
        public float sideGOffset;

        public Matrix LocalRotation { set{} }
        public Matrix LocalTranslation { set{} }
        public Matrix LocalTransform { set{} }

        /// <summary>
        /// Subscribes to input and configuration events. Destroy must undo every subscription.
        /// </summary>
        public override void Create()
        {
        }

        public override void Destroy()
        {
        }

        private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void PinchedCompleted(object sender, EventArgs e)
        {
        }

        private void Pinched(object sender, PinchActionEventArgs e)
        {
        }

        internal override void Deactivate()
        {
        }

        /// <summary>
        /// Activate and Deactivate attach and detach touch handlers, so an inactive camera ignores
        /// gestures.
        /// </summary>
        internal override void Activate()
        {
        }

        /// <summary>
        /// Double tap returns the view to its default angles.
        /// </summary>
        private void Instance_FingerDoubleTap(object sender, EventArgs e)
        {
        }

        private void Tapped(object sender, EventArgs e)
        {
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// Recomputes the eye offset from the g-offsets.
        /// </summary>
        private void UpdateCameraOffset()
        {
        }

        /// <summary>
        /// Eases the angles and field of view toward their targets each frame.
        /// </summary>
        public override void Update(float dt)
        {
        }

        public override void UpdateAltitude()
        {
        }
    }
}
