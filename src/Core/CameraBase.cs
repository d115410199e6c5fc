using System;
using Microsoft.Xna.Framework;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// A view of the flight: where the eye is and where it looks (View), and its lens
    /// (FieldOfView, Projection). The simulator updates the current camera each frame after the
    /// simulation step and draws the scene through it. While it is current the camera turns and
    /// zooms with the gestures on the page (Surface).
    /// </summary>
    public class CameraBase
    {
        public const float NearPlane = 0.2f;
        public const float FarPlane = 150000f;

        public string Name { get; protected set; }

        /// <summary>
        /// The eye, in world coordinates.
        /// </summary>
        public Vector3 Position { get; protected set; }

        public Matrix View { get; protected set; } = Matrix.Identity;

        /// <summary>
        /// The vertical field of view, in degrees.
        /// </summary>
        public float FieldOfView { get; protected set; } = 60;

        public Matrix Projection
        {
            get
            {
                float aspectRatio = (float)UiDevice.Instance.ScreenWidth / UiDevice.Instance.ScreenHeight;
                return Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(this.FieldOfView), aspectRatio, NearPlane, FarPlane);
            }
        }

        /// <summary>
        /// The page's root control while the camera is current: its Pinched, PinchedCompleted and
        /// FingerDoubleTap turn, zoom and reset the view.
        /// </summary>
        protected UIControl Surface { get; private set; }

        /// <summary>
        /// The user's aircraft, which the cameras look at or ride in.
        /// </summary>
        protected static UserAircraft Aircraft
        {
            get { return InfiniteRunwayCore.Instance == null ? null : InfiniteRunwayCore.Instance.Aircraft; }
        }

        /// <summary>
        /// The aircraft's pose: its body's, which holds from the moment the aircraft is placed.
        /// </summary>
        protected static Matrix AircraftTransform
        {
            get { return Aircraft.Physics.Transform; }
        }

        public virtual void Create()
        {
        }

        public virtual void Destroy()
        {
        }

        internal virtual void Activate()
        {
        }

        internal virtual void Deactivate()
        {
        }

        /// <summary>
        /// Makes the camera given current: it takes the gestures of the page shown, and goes at
        /// once where it belongs rather than easing there.
        /// </summary>
        internal void Activate(CameraBase camera)
        {
            camera.Surface = UIManager.Instance == null ? null : UIManager.Instance.Root;
            camera.Activate();
            if (Aircraft != null) camera.ForceImmediateCameraUpdate();
        }

        /// <summary>
        /// The camera given lets go of the gestures.
        /// </summary>
        internal void Deactivate(CameraBase camera)
        {
            camera.Deactivate();
            camera.Surface = null;
        }

        protected virtual void ForceImmediateCameraUpdate()
        {
        }

        public virtual void Update(float dt)
        {
        }

        public virtual void UpdateAltitude()
        {
        }

        public virtual void Reset()
        {
        }

        /// <summary>
        /// Turns the view by x to the left and y up (radians, as a drag does) and moves it in by z
        /// (as a pinch does, a share of the distance or of the field of view).
        /// </summary>
        public virtual void Adjust(float x, float y, float z)
        {
        }

        /// <summary>
        /// A gesture on the page as a turn and zoom of the view (see Adjust): a drag turns it by
        /// dragRatio radians a pixel; two fingers spreading zoom in by a hundredth a pixel from
        /// their spread at the last event (lastDiff), the first event (firstPinch) only taking it.
        /// </summary>
        protected void AdjustByGesture(PinchActionEventArgs e, float dragRatio, ref bool firstPinch, ref float currentDiff, ref float lastDiff)
        {
            if (e.Distance > 0)
            {
                currentDiff = e.Distance;
                if (firstPinch) lastDiff = currentDiff;
                firstPinch = false;
                this.Adjust(0, 0, (currentDiff - lastDiff) / 100);
                lastDiff = currentDiff;
            }
            else
            {
                this.Adjust(e.Delta.X * dragRatio, e.Delta.Y * dragRatio, 0);
            }
        }

        /// <summary>
        /// How far a head in the aircraft moves with the load (across and up, in meters): it
        /// sinks under positive g and leans against the side force, ten centimeters at most.
        /// </summary>
        protected static Vector2 HeadOffset(AircraftState state)
        {
            return new Vector2(MathHelper.Clamp(-state.SideForce * 0.05f, -0.1f, 0.1f), MathHelper.Clamp((1 - state.GForce) * 0.03f, -0.1f, 0.1f));
        }

        /// <summary>
        /// The eye at a world transform that looks along its -Z with its Y up.
        /// </summary>
        protected void SetWorld(Matrix world)
        {
            this.Position = world.Translation;
            this.View = Matrix.Invert(world);
        }
    }
}
