/*
 * A jog control turned into a value knob. Its items are candidate values built around Value,
 * either stepped between MinValue and MaxValue or taken from StopValues. Update adds up time and
 * calls UpdateCurrentValue, which subclasses override to read their value. UpdateValue rebuilds
 * the candidates once that time passes the interval, but only while RepeatCount is 0; the
 * constructor sets it to −1. The popout starts disabled, drags do nothing, and a press on a large
 * popout fades it away. When the popout is large, its flyout is drawn as a pane clipped to an
 * opening arc.
 */
using Microsoft.Xna.Framework;
using System;

using Microsoft.Xna.Framework.Graphics;

using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
	public class ValueKnobControl : JogControl
	{
        /// <summary>
        /// Opaque mid grey for the pane behind the popout.
        /// </summary>
        private Color popoutBackgroundColor;

        /// <summary>
        /// Seconds since the candidates were last rebuilt; UpdateValue resets it.
        /// </summary>
        protected float updateTime;

        protected float currentValue;

        private float[] stopValues;

        protected int deadZone;

        bool firstChange;
        bool valueUpdated;
        public JogControlItem CurrentItem { get; set; }

        public float SwitchTimeStep { get; set; }

        public float InitialSwitchTimeStep { get; set; }

        public bool IsCheckBox { get; set; }

        public float MaxValue { get; set; }

        public float MinValue { get; set; }

        public event EventHandler ValueChanged;

        public bool InvertControl { get; set; }

        public float Value
        {
            get { return this.currentValue; }
            set { this.currentValue = value; }
        }

        public float[] StopValues
        {
            get { return this.stopValues; }
            set { this.stopValues = value; }
        }

        void UpdateItems()
        {
            // Candidates are rebuilt only when RepeatCount is 0. With the constructor's −1, a
            // subclass must set it to 0 before any rebuilding happens.
            if (RepeatCount == 0)
            {
                // With no stop values, the candidates are made from Value, the step and the
                // bounds. Otherwise they are made from Value and the listed stops.
                if (StopValues.IsNullOrEmptyOrDefault())
                {
                    CreateItems(Value, SwitchTimeStep, MinValue, MaxValue);
                }
                else
                {
                    CreateItems(Value, StopValues);
                }
            }

            // After a rebuild, the selection moves to CurrentItem if the new list holds that same
            // item object.
            if (RepeatCount == 0 && CurrentItem != null)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    var item = Items[i];

                    if (item == CurrentItem)
                    {
                        Selected = i;
                        break;
                    }
                }
            }
        }

        public string PopoutText { get; set; }

		public ValueKnobControl()
		{
            FlyoutAlignment = Alignment.Center;
            PopoutAlignment = Alignment.Right;
            PopoutPopsOver = true;
            ShowInfoText = true;
            UseColumns = true;
            MaxColumns = 3;
            BackgroundBorderWidth = 2;
            HideUnselected = false;
            // The popout stays shut unless a subclass enables it for a moment.
            DisablePopout = true;

            // No drag changes the value.
            DragUpAction = null;
            DragDownAction = null;
            DragLeftAction = null;
            DragRightAction = null;

            UseRelativeColumns = true;
            ColumnBasisRatio = 0.6f;
            ShowScrollArrows = false;
            Rollover = false;
            // −1 keeps UpdateItems from rebuilding until a subclass sets it to 0.
            RepeatCount = -1;
            EnableRepeat = false;
            BorderWidth = 10;
            BorderColor = 0x444444ff;
            FontScale = 1.5f;
            BackColor = 0xff444444;

            // The colour is set channel by channel: fully opaque grey.
            popoutBackgroundColor.A = 0xff;
            popoutBackgroundColor.R = 0x88;
            popoutBackgroundColor.G = 0x88;
            popoutBackgroundColor.B = 0x88;

            this.HeaderBackground = Color.White.AsOpaqueColor();
        }

        protected override void DrawText(RenderingContext context, ref Rectangle localBounds, ref Color foreground)
        {
            this.HeaderBackground = Color.White.AsOpaqueColor();
            // The header shows the first candidate's value, or 0 with no candidates; DrawItem
            // compares each item against this text.
            this.HeaderText = this.FormatText(this.Items.Count > 0 ? this.Items[0].Value : 0f);

            base.DrawText(context, ref localBounds, ref foreground);
        }

        internal override void OnFingerPressed(TouchActionEventArgs e)
        {
            // While the popout is large, a press is consumed, the finger's drag lock is released,
            // current-value mode ends and the popout fades back.
            if (PopoutIsLarge)
            {
                e.Handled = true;

                this.ReleaseDragLock(e.ID);

                this.CurrentValueMode = false;

                base.StartPopoutFade(AnimationDirection.Previous);
            }
            else
            {
                base.OnFingerPressed(e);
            }
        }

        internal override void OnFingerReleased(TouchActionEventArgs e)
        {
            // In current-value mode, release and move are consumed here and never reach the jog's
            // own handling.
            if (this.CurrentValueMode)
            {
                e.Handled = true;
                this.CurrentValueMode = false;
            }
            else
            {
                base.OnFingerReleased(e);
            }
        }

        internal override void OnFingerMoved(TouchActionEventArgs e)
        {
            if (this.CurrentValueMode)
            {
                e.Handled = true;
            }
            else
            {
                base.OnFingerMoved(e);
            }
        }

        /// <summary>
        /// Swipes do nothing, so the knob's value moves only through its items.
        /// </summary>
        protected override void OnSwipeUp()
        {
        }

        protected override void OnSwipeDown()
        {
        }

        public override void Update(float p)
        {
            base.Update(p);

            this.updateTime += p;

            // Runs every frame after the timer advances; the base version rebuilds candidates only
            // when enabled.
            this.UpdateCurrentValue();
        }

        protected virtual void UpdateCurrentValue()
        {
            if (this.Enabled)
            {
                this.UpdateValue(this.InitialSwitchTimeStep);
            }
        }

        protected virtual void UpdateValue(float newInterval)
        {
            // With an interval of 0.25, candidates are rebuilt about four times a second.
            if (this.updateTime > newInterval)
            {
                this.updateTime = 0f;

                this.UpdateItems();
            }
        }

        protected override void OnPopupShowing()
        {
            // The checked state is refreshed just before the popup shows.
            this.UpdateCheckedState();
        }

        protected virtual void UpdateCheckedState()
        {
        }

        protected override void DrawItem(RenderingContext context, ref Rectangle rectangle, JogControlItem item, bool showBackground)
        {
            // An item drawn without a background is only the white pane image.
            if (!showBackground)
            {
                context.SpriteBatch.Draw(context.Game.Content.Load<Texture2D>("ui_pane"), rectangle, Color.White);
            }
            else
            {
                // Inside an active popout, items show as the grey pane.
                if (this.PopoutActive)
                {
                    context.SpriteBatch.Draw(context.Game.Content.Load<Texture2D>("ui_pane"), rectangle, this.popoutBackgroundColor);
                }
                else
                {
                    // Items carry the knob's checkbox mode and fixed checked and unchecked
                    // colours.
                    item.IsCheckBox = this.IsCheckBox;
                    item.BackColorChecked = 0x00ff00ff;
                    item.BackColorUnchecked = 0x000000ff;

                    if (this.StopValues.IsNullOrEmptyOrDefault())
                    {
                        // The item whose text matches the header gets HeaderBackground; every
                        // other item gets the fixed tint.
                        item.BackColor = this.FormatText(item.Value).GetHashCode() == this.HeaderText.GetHashCode() ? this.HeaderBackground : 0xeebd93ff;
                    }
                    else
                    {
                        // With stop values, the item is matched to the header by its text.
                        item.BackColor = item.Text == HeaderText ? this.HeaderBackground : 0xeebd93ff;
                    }

                    item.Draw(context, ref rectangle, this, false, false);
                }
            }
        }

        public override void Render(RenderingContext context)
        {
            // The scissor is pushed and popped in pairs around the base drawing, so a large popout
            // draws only inside the knob's screen bounds.
            if (this.PopoutIsLarge)
            {
                context.PushScissorRectangle(this.ScreenBounds, true);
            }

            base.Render(context);

            if (this.PopoutIsLarge)
            {
                context.PopScissorRectangle();
            }
        }

        protected override void RenderFlyout(RenderingContext context)
        {
            base.RenderFlyout(context);

            this.RenderPopout(context);
        }

        private void RenderPopout(RenderingContext context)
        {
            if (this.PopoutIsLarge)
            {
                if (context.SpriteBatch.IsReady())
                {
                    context.SpriteBatch.Draw(context.Game.Content.Load<Texture2D>("ui_pane"), this.ScreenBounds, this.popoutBackgroundColor);
                }

                var sb = context.SpriteBatch;

                var bounds = this.Bounds;
                // The flyout's bounds take its height; its local bounds span the screen width at
                // the scaled flyout height.
                bounds.Height = (int)this.FlyoutSize;
                var localBounds = new Rectangle(0, 0, this.ScreenBounds.Width, (int)(this.FlyoutSize * this.YAxisScale));

                // The sprite batch is ended and begun again without culling before the arc clip is
                // set.
                sb.End();
                sb.Begin(RasterizerState.CullNone);

                // Animation progress as a share of the total popout time. It is reversed while the
                // popout is active and then passed through Clamp with 0.001.
                var p = this.TotalPopoutActiveTime / this.TotalPopoutAnimationTime;

                if (this.PopoutActive)
                {
                    p = 1f - p;
                }

                p = p.Clamp(0.001f);

                // The arc opens from 0 to 60 degrees with progress; for example, progress 0.5
                // gives 30 degrees.
                var a = MathHelper.LerpPrecise(0f, MathHelper.ToRadians(60f), p);

                // The clip is centred 200 pixels right of the left edge, at half the bounds'
                // height, with a radius of 250 scaled by the vertical scale.
                sb.ClipArcCenter(new Vector2(bounds.Left + 200, (bounds.Bottom - bounds.Top) / 2), 250 * YAxisScale, a);

                if (context.SpriteBatch.IsReady())
                {
                    context.SpriteBatch.Draw(context.Game.Content.Load<Texture2D>("ui_pane"), this.ScreenBounds, this.popoutBackgroundColor);

                    // The border width is scaled by the horizontal scale.
                    context.DrawBorder(context.SpriteBatch, localBounds, (int)(BackgroundBorderWidth * XAxisScale), ValueKnobControl.GetColorFromARGB(BackgroundBorderColor));
                }
            }
        }
    }
}
