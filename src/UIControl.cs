/*
 * Base for every control: it holds layout inputs (bounds, margin, alignment, size, visibility),
 * font and opacity, and touch events. Subclasses override Update, Render, InvalidateLayout and
 * OnBoundsChanged. Focus and input capture are static, so one control holds each at a time for the
 * whole interface. Touch handlers keep per-press state (finger index, press time, movement
 * samples) that drives long presses and movement checks. Setting Bounds marks the control visible
 * and calls OnBoundsChanged on a real change, which Grid uses to lay out again.
 */
namespace Alvatec.InfiniteRunway
{
    using System;
    using Alvatec.Framework;
    using Alvatec.InfiniteRunway.Core.Utils;
    using Microsoft.Xna.Framework;

    public class UIControl : IDisposable
    {
        private ScalingType scalingType;
        private object _dataContext;
        /// <summary>
        /// Public and overwritten with grey in Update while the dark interface is on, keeping its
        /// alpha.
        /// </summary>
        public Color background;
        private bool enabled;
        private bool isDirty;
        private int touchBoundsOffsetX;
        private int touchBoundsOffsetY;
        private bool touchBoundsDirty;
        /// <summary>
        /// Static and shared by all controls; changed only through FocusedControl, which raises
        /// FocusedControlChanged.
        /// </summary>
        private static UIControl focusedControl;
        private static UIControl capturedInputControl;
        /// <summary>
        /// Tick count of the last capture change; Update releases the capture 100 ms after it.
        /// </summary>
        protected static int capturedTime;
        private int _font;
        private string _fontFamily;
        private float _fontSize;
        /// <summary>
        /// Finger index of the current press; a move reported by another finger counts as moved.
        /// </summary>
        private int pressIndex;
        private int pressTime;
        private int updates;
        protected int moveSampleCount;
        protected float totalTraveledDistance;
        protected bool firstPinch;
        protected float currentDiff;
        protected float previousPinchDistance;
        protected bool hasMoved;
        protected bool longPressCalled;
        public bool disposed;
        private bool asyncOperationPending;
        private int transformedBoundsX;
        private object layoutState;
        private int transformedBoundsY;
        private Rectangle bounds;
        private Margin margin;
        private string name;
        private float opacity;
        private HorizontalAlignment horizontalAlignment;
        private VerticalAlignment verticalAlignment;
        private bool isVisible;
        private UIControl parent;
        private float height;
        private float width;
        private bool isHitTestVisible;
        private static bool cachingSupported;
        private static bool offScreenRenderingSupported;
        public event EventHandler<PinchActionEventArgs> Pinched = delegate { };
        public event EventHandler PinchedCompleted = delegate { };
        public event EventHandler Tapped = delegate { };
        public static event EventHandler FocusedControlChanged = delegate { };
        public event EventHandler Clicked = delegate { };
        public event EventHandler FingerMoved = delegate { };
        public event EventHandler FingerPressed = delegate { };
        public event EventHandler FingerReleased = delegate { };
        public event EventHandler FingerDoubleTap = delegate { };
        public event EventHandler<TouchActionEventArgs> LongPress = delegate { };

        /// <summary>
        /// Setting the same value does nothing; a new value calls OnScalingTypeUpdated.
        /// </summary>
        public ScalingType ScalingType
        {
            set
            {
                if (value == this.scalingType)
                    return;
                this.scalingType = value;
                this.OnScalingTypeUpdated();
            }
        }

        public virtual void OnScalingTypeUpdated()
        {
        }

        public int TouchInputPriority { set; private get; }
        public object Tag { private get; set; }

        public object DataContext
        {
            get { return this._dataContext; }
            // Each set calls UpdateDataContext, even with the same value.
            set
            {
                this._dataContext = value;
                this.UpdateDataContext();
            }
        }

        public int Depth { set; private get; }

        public Color Background
        {
            set { this.background = value; }
        }

        public Margin Margin
        {
            internal get { return this.margin; }
            set
            {
                this.margin = value;
                this.InvalidateLayout();
            }
        }

        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public float Opacity
        {
            // Kept within 0 to 1; e.g. 1.5 becomes 1 and -0.2 becomes 0.
            set { this.opacity = Math.Max(0.0f, Math.Min(1f, value)); }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get { return this.horizontalAlignment; }
            set
            {
                this.horizontalAlignment = value;
                this.InvalidateLayout();
            }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return this.verticalAlignment; }
            set
            {
                this.verticalAlignment = value;
                this.InvalidateLayout();
            }
        }

        public virtual bool Visibility
        {
            set
            {
                // Hidden always follows the value, even when isVisible does not change; showing a
                // hidden control invalidates layout, hiding one does not.
                this.Hidden = !value;
                if (this.isVisible == value)
                    return;
                this.isVisible = value;
                if (!value)
                    return;
                this.InvalidateLayout();
            }
        }

        public bool IsVisible { get { return this.isVisible; } set { this.Visibility = value; } }

        /// <summary>
        /// Hidden by its owner, even before it was first laid out; a layout keeps it hidden.
        /// </summary>
        internal bool Hidden { get; private set; }

        public Rectangle Bounds
        {
            get { return this.bounds; }
            set
            {
                // Bounds set the visible flag directly, leaving Hidden as it was. Transformed
                // bounds copy the position, touch bounds follow when dirty, and OnBoundsChanged
                // runs only on a real change.
                bool changed = value != this.bounds;
                this.isVisible = true;
                this.isDirty |= value != this.bounds;
                this.touchBoundsDirty |= value != this.bounds;
                this.bounds = value;
                this.transformedBoundsX = value.X;
                this.transformedBoundsY = value.Y;
                this.UpdateTouchBounds();
                if (changed)
                    this.OnBoundsChanged();
            }
        }

        public int TouchBoundsOffsetX
        {
            set
            {
                this.touchBoundsOffsetX = value;
                this.touchBoundsDirty = true;
            }
        }

        public int TouchBoundsOffsetY
        {
            set
            {
                this.touchBoundsOffsetY = value;
                this.touchBoundsDirty = true;
            }
        }

        public Rectangle TouchBounds { protected set; get; }

        protected virtual void UpdateTouchBounds()
        {
            // Touch bounds move by the offsets and keep the size; e.g. bounds (10, 10, 50, 50)
            // with X offset 5 give (15, 10, 50, 50).
            if (!this.touchBoundsDirty)
                return;
            Rectangle touchBounds = this.bounds;
            touchBounds.X += this.touchBoundsOffsetX;
            touchBounds.Y += this.touchBoundsOffsetY;
            this.TouchBounds = touchBounds;
            this.touchBoundsDirty = false;
        }

        public int TransformedBoundsX { get { return this.transformedBoundsX; } }
        public int TransformedBoundsY { get { return this.transformedBoundsY; } }
        public int ActualWidth { get { return this.bounds.Width; } }
        public int ActualHeight { get { return this.bounds.Height; } }

        public UIControl Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }

        public static UIControl FocusedControl
        {
            set
            {
                UIControl previousControl = UIControl.focusedControl;

                // Setting the focused control again raises no event; the event's sender is the
                // control that lost focus.
                if (value == UIControl.focusedControl)
                    return;
                UIControl.focusedControl = value;

                if (UIControl.FocusedControlChanged != null)
                    UIControl.FocusedControlChanged(previousControl, EventArgs.Empty);
            }
        }

        public bool IsFocused { get { return this == UIControl.focusedControl; } }

        public virtual void SetFocus()
        {
            // Only desktop devices keep a focused control; elsewhere focus is cleared.
            if (UiDevice.Instance.IsDesktop)
                UIControl.FocusedControl = this;
            else
                UIControl.FocusedControl = null;
        }

        public static UIControl CapturedInputControl
        {
            set
            {
                UIControl.capturedInputControl = value;

                // Every capture change, release included, restarts the 100 ms timer.
                UIControl.capturedTime = Environment.TickCount;
            }
        }

        public bool HasCapturedInput { get { return this == UIControl.capturedInputControl; } }
        /// <summary>
        /// True only while no control holds the capture.
        /// </summary>
        public bool CanCaptureInput { get { return UIControl.capturedInputControl == null; } }

        public void CaptureInput()
        {
            UIControl.CapturedInputControl = this;
        }

        public static void ReleaseCapture()
        {
            UIControl.CapturedInputControl = null;
        }

        public int Font
        {
            get { return this._font; }
            set { this._font = value; }
        }

        public string FontFamily
        {
            set
            {
                this._fontFamily = value;
                this.UpdateFont();
            }
        }

        /// <summary>
        /// Without a size of its own the control uses the size of its font.
        /// </summary>
        public float FontSize
        {
            // Falls back to the size of the current font while no size of its own is set.
            get { return this._fontSize > 0 ? this._fontSize : FontHelper.SizeOf(this._font); }
            set
            {
                this._fontSize = value;
                this.UpdateFont();
            }
        }

        public virtual void UpdateFont()
        {
            // A font is made only when both the family and a size other than 0 or NaN are set, so
            // the order of setting them does not matter; the size is truncated, e.g. 12.7 gives
            // 12.
            if (float.IsNaN(this._fontSize) || this._fontSize == 0.0 || string.IsNullOrEmpty(this._fontFamily))
                return;
            this.Font = FontHelper.CreateFont(this._fontFamily, (int)this._fontSize);
            this.isDirty = true;
        }

        public UIControl()
        {
            this.Enabled = true;
            this.isDirty = true;
            // Adds KeepAspectRatio to the default scaling flags.
            this.scalingType |= ScalingType.KeepAspectRatio;
            this.isHitTestVisible = true;
            UIControl.cachingSupported = true;
            UIControl.offScreenRenderingSupported = true;
            this.TouchInputPriority = 0;
            this.opacity = 1f;
            this.firstPinch = true;
        }

        public virtual void Render(RenderingContext context)
        {
        }

        public virtual void RenderAsyncOperationOverlay(RenderingContext context)
        {
        }

        protected virtual void RenderFocusedOutline(RenderingContext context)
        {
        }

        public virtual void Update(float p)
        {
            // Only the control holding the capture releases it, and only more than 100 ms after it
            // was taken.
            if (Environment.TickCount > UIControl.capturedTime + 100 && this.HasCapturedInput)
                UIControl.ReleaseCapture();

            if (Settings.DarkUI)
            {
                this.background = new Color(133, 133, 133, (int)background.A);
            }
        }

        protected virtual void CheckLongPress()
        {
            // When the finger has not moved, movement samples restart. longPressCalled stops
            // repeats until the next press.
            if (!this.hasMoved && !this.longPressCalled)
            {
                this.totalTraveledDistance = 0.0f;
                this.moveSampleCount = 0;
                // Fires once the finger has been held for more than 900 ms since it was pressed.
                if (Environment.TickCount - this.pressTime <= 900)
                    return;
                this.OnLongPress(new TouchActionEventArgs(0, new Vector2(), false));
                this.longPressCalled = true;
            }
            else
            {
                // A moved finger never raises a long press; its samples restart each call.
                if (!this.hasMoved)
                    return;
                this.totalTraveledDistance = 0.0f;
                this.moveSampleCount = 0;
            }
        }

        protected virtual void OnClicked()
        {
            if (this.Clicked == null)
                return;
            this.Clicked(this, EventArgs.Empty);
        }

        protected virtual void UpdateDataContext()
        {
        }

        protected virtual void OnBoundsChanged()
        {
            // Counts bounds changes up to 6, then stops.
            if (this.updates <= 5)
                this.updates += 1;
            this.isVisible = true;
        }

        protected virtual void OnTransformedBoundsChanged()
        {
        }

        public float Height
        {
            get { return this.height; }
            set
            {
                // An unchanged value neither marks the control dirty nor invalidates layout.
                if (this.height == value)
                    return;
                this.isDirty = true;
                this.height = value;
                this.InvalidateLayout();
            }
        }

        public float Width
        {
            get { return this.width; }
            set
            {
                if (this.width == value)
                    return;
                this.isDirty = true;
                this.width = value;
                this.InvalidateLayout();
            }
        }

        internal virtual void InvalidateLayout()
        {
        }

        internal virtual void OnFingerMoved(TouchActionEventArgs e)
        {
            // With no subscribers, as after Dispose, movement is not tracked either.
            if (this.FingerMoved == null)
                return;
            this.FingerMoved(this, EventArgs.Empty);

            // The distance is divided by the samples counted before this one, so the first sample
            // gives 0; e.g. a distance of 10 on the third sample gives 5.
            this.totalTraveledDistance = this.moveSampleCount > 0 ? e.TraveledDistance / moveSampleCount : 0;
            this.moveSampleCount++;
            // Counts as moved past 3 device-independent pixels, or when a different finger reports
            // the move.
            this.hasMoved = Math.Abs(this.totalTraveledDistance) > UiDevice.Instance.GetPixels(3f) || e.Index != this.pressIndex;
        }

        protected virtual void OnLongPress(TouchActionEventArgs e)
        {
            if (this.LongPress == null)
                return;
            this.LongPress(this, e);
        }

        protected void ApplyOpacity(RenderingContext context)
        {
            context.Opacity = this.opacity;
        }

        protected void PopOpacity(RenderingContext context)
        {
        }

        internal virtual void OnFingerPressed(TouchActionEventArgs e)
        {
            // Resets the per-press state that CheckLongPress and OnFingerMoved read; skipped when
            // there are no subscribers.
            if (this.FingerPressed == null)
                return;
            this.FingerPressed(this, EventArgs.Empty);
            if (this.hasMoved)
                this.hasMoved = false;
            this.longPressCalled = false;
            this.pressIndex = e.Index;
            this.pressTime = Environment.TickCount;
            this.totalTraveledDistance = 0.0f;
            this.moveSampleCount = 0;
        }

        internal virtual void OnFingerReleased(TouchActionEventArgs e)
        {
            if (this.FingerReleased != null)
                this.FingerReleased(this, EventArgs.Empty);
            // A release re-arms the long press for the next press.
            this.longPressCalled = false;
        }

        internal void OnPinchedCompleted()
        {
            if (this.PinchedCompleted == null)
                return;

            this.PinchedCompleted(this, EventArgs.Empty);
        }

        internal void OnFingerDoubleTap()
        {
            if (this.FingerDoubleTap != null)
                this.FingerDoubleTap(this, EventArgs.Empty);
        }

        internal virtual void OnPinch(PinchActionEventArgs e)
        {
            if (this.Pinched != null)
                this.Pinched(this, e);
        }

        internal virtual void OnTap(TouchActionEventArgs e)
        {
            if (this.Tapped == null)
                return;
            this.Tapped(this, e);
        }

        public virtual void Dispose()
        {
            // Marks the control disposed and drops the handlers of six events; the press and move
            // handlers then return before tracking touches.
            this.disposed = true;
            this.Pinched = null;
            this.Tapped = null;
            this.Clicked = null;
            this.FingerMoved = null;
            this.FingerPressed = null;
            this.FingerReleased = null;
        }

        public bool OverrideCapturedInputs { set; private get; }

        public void BeginAsyncOperation()
        {
            // Sets a flag for an async operation in progress; EndAsyncOperation clears it.
            this.asyncOperationPending = true;
        }

        public void EndAsyncOperation()
        {
            this.asyncOperationPending = false;
        }

        public static bool DisableUICaching { set; private get; }
        public static bool EnableOffScreenRendering { set; private get; }

        internal virtual void Dropped(ref Vector2 vector2, object originControl, object tag)
        {
        }

        internal virtual void DraggingOver(ref Vector2 vector2, object tag)
        {
        }
    }
}
