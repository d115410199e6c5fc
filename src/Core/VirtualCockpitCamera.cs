namespace Alvatec.InfiniteRunway.Core
{
    using Microsoft.Xna.Framework;
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    using Alvatec.Framework;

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

        /// <summary>
        /// The eye in the aircraft, each frame: turned (LocalRotation), then placed
        /// (LocalTranslation); the two make LocalTransform.
        /// </summary>
        public Matrix LocalRotation { get; set; }
        public Matrix LocalTranslation { get; set; }
        public Matrix LocalTransform { get; set; }

        /// <summary>
        /// Subscribes to input and configuration events. Destroy must undo every subscription.
        /// </summary>
        public override void Create()
        {
            this.Name = cameraName;
            this.MinFov = 20;
            this.MaxFov = 100;
            this.defaultFov = 60;
            this.Reset();
        }

        public override void Destroy()
        {
            this.Deactivate();
        }

        private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void PinchedCompleted(object sender, EventArgs e)
        {
            this.firstPinch = true;
        }

        private void Pinched(object sender, PinchActionEventArgs e)
        {
            // Dragging turns the view the other way, so the scene follows the finger; spreading
            // two fingers narrows the view, a degree for every four pixels.
            this.AdjustByGesture(e, MathHelper.ToRadians(this.targetFov) / UiDevice.Instance.ScreenHeight, ref this.firstPinch, ref this.currentDiff, ref this.lastDiff);
        }

        /// <summary>
        /// Turns the head (x to the left, y up; radians), looking round no further than behind the
        /// shoulders, and zooms the view in by z times 25 degrees, within MinFov and MaxFov.
        /// </summary>
        public override void Adjust(float x, float y, float z)
        {
            this.targetXAngle = MathHelper.Clamp(this.targetXAngle + x, -2.6f, 2.6f);
            this.targetYAngle = MathHelper.Clamp(this.targetYAngle + y, -1.4f, 1.4f);
            this.targetFov = MathHelper.Clamp(this.targetFov - z * 25, this.MinFov, this.MaxFov);
        }

        internal override void Deactivate()
        {
            if (this.Surface == null) return;
            this.Surface.Pinched -= this.Pinched;
            this.Surface.PinchedCompleted -= this.PinchedCompleted;
            this.Surface.FingerDoubleTap -= this.Instance_FingerDoubleTap;
        }

        /// <summary>
        /// Activate and Deactivate attach and detach touch handlers, so an inactive camera ignores
        /// gestures.
        /// </summary>
        internal override void Activate()
        {
            this.firstPinch = true;
            if (this.Surface == null) return;
            this.Surface.Pinched += this.Pinched;
            this.Surface.PinchedCompleted += this.PinchedCompleted;
            this.Surface.FingerDoubleTap += this.Instance_FingerDoubleTap;
        }

        /// <summary>
        /// Double tap returns the view to its default angles.
        /// </summary>
        private void Instance_FingerDoubleTap(object sender, EventArgs e)
        {
            this.targetXAngle = 0;
            this.targetYAngle = 0;
            this.targetFov = this.defaultFov;
        }

        private void Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Straight ahead with the default field of view, at once.
        /// </summary>
        public override void Reset()
        {
            this.Instance_FingerDoubleTap(this, EventArgs.Empty);
            this.ForceImmediateCameraUpdate();
        }

        /// <summary>
        /// Recomputes the eye offset from the g-offsets.
        /// </summary>
        private void UpdateCameraOffset()
        {
            this.LocalTranslation = Matrix.CreateTranslation(Aircraft.Configuration.CockpitCameraOffset + new Vector3(this.sideGOffset, this.gOffset, 0));
        }

        /// <summary>
        /// Eases the angles, the field of view and the head's offset toward their targets each
        /// frame.
        /// </summary>
        public override void Update(float dt)
        {
            float ease = Math.Min(1, dt * 6);
            this.xAngle += (this.targetXAngle - this.xAngle) * ease;
            this.yAngle += (this.targetYAngle - this.yAngle) * ease;
            this.FieldOfView += (this.targetFov - this.FieldOfView) * ease;
            var head = HeadOffset(Aircraft.State);
            this.gOffset += (head.Y - this.gOffset) * ease;
            this.sideGOffset += (head.X - this.sideGOffset) * ease;
            this.Look();
        }

        protected override void ForceImmediateCameraUpdate()
        {
            this.xAngle = this.targetXAngle;
            this.yAngle = this.targetYAngle;
            this.FieldOfView = this.targetFov;
            if (Aircraft != null) this.Look();
        }

        /// <summary>
        /// The eye where the head is in the aircraft, turned as the head is.
        /// </summary>
        private void Look()
        {
            this.UpdateCameraOffset();
            this.LocalRotation = Matrix.CreateRotationX(this.yAngle) * Matrix.CreateRotationY(this.xAngle);
            this.LocalTransform = this.LocalRotation * this.LocalTranslation;
            this.SetWorld(this.LocalTransform * AircraftTransform);
        }

        public override void UpdateAltitude()
        {
        }
    }
}
