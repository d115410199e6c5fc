/*
 * Touch area that forwards finger events to its listeners and tracks a two-finger pinch. It
 * remembers the finger pressed last, and releasing that finger clears IsPinching and cancels any
 * BuildingRequest. Update recomputes the pinch each frame from the touch panel. The static
 * Instance points at the most recently constructed area.
 */
#region Using directives

using Microsoft.Xna.Framework;
using System;
using Alvatec.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Alvatec.Inputs;

#endregion

namespace Alvatec.InfiniteRunway
{
    class JoystickPanningArea : UIControl
    {
        #region Events

        /// <summary>
        /// Fired when a finger is moved over the control.
        /// </summary>
        public event EventHandler<TouchActionEventArgs> FingerMoved;

        /// <summary>
        /// Fired when a finger is pressed over the control.
        /// </summary>
        public event EventHandler<TouchActionEventArgs> FingerPressed;

        /// <summary>
        /// Fired when a finger is released.
        /// </summary>
        public event EventHandler<TouchActionEventArgs> FingerReleased;

        #endregion Events

        #region Fields

        private ScreenPovController povController;
        private bool updated;
        private int pressedFingerID;

        private bool index0Found;
        private bool panningButtonReset;

        private static JoystickPanningArea instance;

        #endregion Fields

        #region Properties

        public static JoystickPanningArea Instance
        {
            get { return instance; }

            private set { instance = value; }
        }

        /// <summary>
        /// Turning inputs off disables the control; setting false enables it again.
        /// </summary>
        public bool DisableInputs { set { this.Enabled = !value; } }
        public bool IsPinching { get; set; }

        public Vector2 Pinch1 { get; set; }

        public Vector2 Pinch2 { get; set; }

        #endregion Properties

        #region Constructors

        public JoystickPanningArea()
        {
            // A new area replaces any earlier one as Instance.
            Instance = this;
        }

        #endregion Constructors

        #region Methods

        internal override void OnFingerMoved(TouchActionEventArgs e)
        {
            if (this.FingerMoved != null)
            {
                this.FingerMoved(this, e);
            }

        }

        internal override void OnFingerPressed(TouchActionEventArgs e)
        {
            // Only the last press is kept: a second finger replaces the first.
            this.pressedFingerID = e.ID;

            if (this.FingerPressed != null)
            {
                this.FingerPressed(this, e);
            }

        }

        internal override void OnFingerReleased(TouchActionEventArgs e)
        {
            // Releasing any other finger only raises FingerReleased.
            if (e.ID == this.pressedFingerID)
            {
                // Zero marks that no finger is held.
                this.pressedFingerID = 0;
                this.IsPinching = false;

                BuildingRequest.Instance.CancelRequest();
            }

            if (this.FingerReleased != null)
            {
                this.FingerReleased(this, e);
            }
        }

        /// <summary>
        /// Two fingers down on the area pinch: Pinch1 and Pinch2 follow them while they stay (the
        /// page's root turns the gesture into the view's zoom).
        /// </summary>
        public override void Update(float p)
        {
            base.Update(p);
            var fingers = TouchPanelManager.Events;
            // The first two entries of the event list are taken as the two fingers, and both must
            // lie inside Bounds. A third finger does not stop the pinch.
            this.IsPinching = TouchPanelManager.FingersDown >= 2 && fingers.Count >= 2
                && this.Bounds.Contains(fingers[0].Position) && this.Bounds.Contains(fingers[1].Position);
            // Outside a pinch, Pinch1 and Pinch2 keep their last values.
            if (this.IsPinching)
            {
                this.Pinch1 = fingers[0].Position;
                this.Pinch2 = fingers[1].Position;
            }
        }
        #endregion Methods
    }
}
