using System;
using System.Collections.Generic;
using System.Reflection;
using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.Framework
{
    public enum Alignment
    {
        Left,
        Center,
        Right,
    }

    /// <summary>
    /// Next shows (fades in), Previous hides (fades out); Horizontal slides sideways.
    /// </summary>
    public enum AnimationDirection
    {
        Next,
        Previous,
        Horizontal,
    }

    public class JogControlItemChangedEventArgs : EventArgs
    {
        public JogControlItemChangedEventArgs(JogControlItem item)
        {
            Item = item;
        }

        public JogControlItem Item { get; private set; }
    }

    public static class JogControlExtensions
    {
        static readonly FieldInfo beginCalled = typeof(SpriteBatch).GetField("_beginCalled", BindingFlags.Instance | BindingFlags.NonPublic);

        public static bool IsNullOrEmptyOrDefault<T>(this T[] values)
        {
            return values == null || Array.TrueForAll(values, v => Equals(v, default(T)));
        }

        public static float Clamp(this float value, float min, float max = 1f)
        {
            return MathHelper.Clamp(value, min, max);
        }

        /// <summary>
        /// The colour with full alpha, packed as 0xRRGGBBAA like the jog items' colours.
        /// </summary>
        public static uint AsOpaqueColor(this Color color)
        {
            return ((uint)color.R << 24) | ((uint)color.G << 16) | ((uint)color.B << 8) | 0xff;
        }

        /// <summary>
        /// True between Begin and End, when the batch takes drawings.
        /// </summary>
        public static bool IsReady(this SpriteBatch spriteBatch)
        {
            return (bool)beginCalled.GetValue(spriteBatch);
        }

        /// <summary>
        /// Begins with the rasterizer's culling and the scissor test on, so ClipArcCenter can clip
        /// what follows.
        /// </summary>
        public static void Begin(this SpriteBatch spriteBatch, RasterizerState rasterizerState)
        {
            spriteBatch.GraphicsDevice.ScissorRectangle = spriteBatch.GraphicsDevice.Viewport.Bounds;
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, new RasterizerState { CullMode = rasterizerState.CullMode, ScissorTestEnable = true });
        }

        /// <summary>
        /// Clips what the batch draws until its End to the box around the circle sector of radius
        /// opening by angle to both sides of the rightward direction from center.
        /// </summary>
        public static void ClipArcCenter(this SpriteBatch spriteBatch, Vector2 center, float radius, float angle)
        {
            float top = center.Y - radius * (float)Math.Sin(Math.Min(angle, MathHelper.PiOver2));
            float bottom = center.Y + (center.Y - top);
            float right = center.X + radius;
            float left = angle > MathHelper.PiOver2 ? center.X + radius * (float)Math.Cos(Math.Min(angle, MathHelper.Pi)) : center.X;
            spriteBatch.GraphicsDevice.ScissorRectangle = Rectangle.Intersect(new Rectangle((int)left, (int)top, (int)(right - left), (int)(bottom - top)), spriteBatch.GraphicsDevice.Viewport.Bounds);
        }
    }

    /// <summary>
    /// A control that steps through a list of items. It shows the selected item (or HeaderText);
    /// a drag up or down steps to the next or previous item (or runs the drag action set for that
    /// direction), repeating while held when EnableRepeat is set; a tap opens the popout, a grid
    /// of all the items next to the control and over the page, where a tap picks one. ItemChanged
    /// tells of each new selection. The control's own colours are 0xAARRGGBB, the border's and the items' 0xRRGGBBAA.
    /// </summary>
    public class JogControl : Alvatec.InfiniteRunway.UIControl
    {
        const float RepeatInterval = 0.25f;
        readonly List<JogControlItem> items = new List<JogControlItem>();
        int selected = -1;
        bool popoutActive;
        float popoutTime;
        bool dragged;
        int dragDirection;
        float repeatTime;
        int dragLockFinger = -1;
        Vector2 pressPosition;

        public event EventHandler<JogControlItemChangedEventArgs> ItemChanged = delegate { };

        public JogControl()
        {
            BackColor = 0xf0262e3a;
            FlyoutAlignment = Alignment.Center;
            BorderColor = 0x5a6470ff;
            BorderWidth = 1;
            FontScale = 1f;
            MaxColumns = 1;
            ColumnBasisRatio = 1f;
            Rollover = true;
            DragUpAction = () => OnSwipeUp();
            DragDownAction = () => OnSwipeDown();
        }

        public List<JogControlItem> Items { get { return items; } }

        public int Selected
        {
            get { return selected; }
            set
            {
                if (value < -1 || value >= items.Count || value == selected)
                    return;
                selected = value;
                ItemChanged(this, new JogControlItemChangedEventArgs(SelectedItem));
            }
        }

        public JogControlItem SelectedItem { get { return selected >= 0 ? items[selected] : null; } }

        public Alignment FlyoutAlignment { get; set; }
        public Alignment PopoutAlignment { get; set; }
        public bool PopoutPopsOver { get; set; }
        public bool ShowInfoText { get; set; }
        public bool UseColumns { get; set; }
        public int MaxColumns { get; set; }
        public bool UseRelativeColumns { get; set; }
        public float ColumnBasisRatio { get; set; }
        public bool ShowScrollArrows { get; set; }
        public bool Rollover { get; set; }
        public bool HideUnselected { get; set; }
        public bool DisablePopout { get; set; }
        public bool EnableRepeat { get; set; }

        /// <summary>
        /// The steps a held drag has repeated; 0 once the finger is up.
        /// </summary>
        public int RepeatCount { get; set; }

        public Action DragUpAction { get; set; }
        public Action DragDownAction { get; set; }
        public Action DragLeftAction { get; set; }
        public Action DragRightAction { get; set; }

        public int BorderWidth { get; set; }
        public uint BorderColor { get; set; }
        public uint BackColor { get; set; }
        public float FontScale { get; set; }
        public int BackgroundBorderWidth { get; set; }
        public uint BackgroundBorderColor { get; set; }

        /// <summary>
        /// Text shown on the control instead of the selected item's, and the colour that marks
        /// the item showing it.
        /// </summary>
        public string HeaderText { get; set; }
        public uint HeaderBackground { get; set; }

        /// <summary>
        /// Set by a subclass while a finger changes the current value rather than the items.
        /// </summary>
        public bool CurrentValueMode { get; set; }

        public bool PopoutActive { get { return popoutActive; } }
        public bool PopoutIsLarge { get { return popoutActive && Columns > 1; } }
        public float TotalPopoutAnimationTime { get { return 0.2f; } }

        /// <summary>
        /// How long the popout has been fading in or out, up to TotalPopoutAnimationTime.
        /// </summary>
        public float TotalPopoutActiveTime { get { return Math.Min(popoutTime, TotalPopoutAnimationTime); } }

        public float XAxisScale { get { return UiDevice.Instance.GetPixels(1f); } }
        public float YAxisScale { get { return UiDevice.Instance.GetPixels(1f); } }

        int Columns { get { return UseColumns ? Math.Max(1, Math.Min(MaxColumns, items.Count)) : 1; } }
        int Rows { get { return (items.Count + Columns - 1) / Columns; } }
        int CellWidth { get { return UseRelativeColumns ? (int)(Bounds.Width * ColumnBasisRatio) : Bounds.Width; } }
        int CellHeight { get { return Math.Max(1, Bounds.Height); } }

        public float FlyoutSize { get { return Rows * CellHeight; } }

        /// <summary>
        /// Where the popout lies on screen: its columns go right, left or both ways from the
        /// control as PopoutAlignment says, starting over the control when it pops over, and its
        /// rows are centred on the control; it is kept on the screen.
        /// </summary>
        public Rectangle ScreenBounds
        {
            get
            {
                Rectangle bounds = Bounds;
                int width = Columns * CellWidth;
                int height = (int)FlyoutSize;
                int x = PopoutAlignment == Alignment.Center ? bounds.Center.X - width / 2
                    : PopoutAlignment == Alignment.Right ? (PopoutPopsOver ? bounds.X : bounds.Right)
                    : (PopoutPopsOver ? bounds.Right : bounds.X) - width;
                x = MathHelper.Clamp(x, 0, Math.Max(0, UiDevice.Instance.ScreenWidth - width));
                int y = MathHelper.Clamp(bounds.Center.Y - height / 2, 0, Math.Max(0, UiDevice.Instance.ScreenHeight - height));
                return new Rectangle(x, y, width, height);
            }
        }

        public static Color GetColorFromARGB(uint argb)
        {
            return new Color((int)(argb >> 16) & 0xff, (int)(argb >> 8) & 0xff, (int)argb & 0xff, (int)(argb >> 24));
        }

        public static Color GetColorFromRGBA(uint rgba)
        {
            return new Color((int)(rgba >> 24), (int)(rgba >> 16) & 0xff, (int)(rgba >> 8) & 0xff, (int)rgba & 0xff);
        }

        public virtual string FormatText(float value)
        {
            return value.ToString("0.##");
        }

        public void ClearItems()
        {
            items.Clear();
            selected = -1;
        }

        public JogControlItem AddItem(string text)
        {
            var item = new JogControlItem { Text = text };
            items.Add(item);
            if (selected < 0)
                selected = 0;
            return item;
        }

        /// <summary>
        /// The value, then the values a step apart above and below it within min and max, the
        /// nearest first; the value is selected.
        /// </summary>
        public void CreateItems(float value, float step, float min, float max)
        {
            var values = new List<float> { value };
            for (int i = 1; step > 0 && values.Count < 12 && (value + i * step <= max || value - i * step >= min); i++)
            {
                if (value + i * step <= max)
                    values.Add(value + i * step);
                if (value - i * step >= min)
                    values.Add(value - i * step);
            }
            CreateItems(value, values.ToArray());
        }

        /// <summary>
        /// One item per stop value; the stop nearest value is selected.
        /// </summary>
        public void CreateItems(float value, float[] stops)
        {
            ClearItems();
            int nearest = 0;
            for (int i = 0; i < stops.Length; i++)
            {
                items.Add(new JogControlItem { Text = FormatText(stops[i]), Value = stops[i] });
                if (Math.Abs(stops[i] - value) < Math.Abs(stops[nearest] - value))
                    nearest = i;
            }
            selected = stops.Length > 0 ? nearest : -1;
        }

        /// <summary>
        /// Keeps a stepped index inside the items, going round to the other end with rollover.
        /// </summary>
        protected virtual void HandleRollover(ref int x, ref int y, bool rollover)
        {
            if (items.Count == 0)
                return;
            if (rollover)
                x = (x % items.Count + items.Count) % items.Count;
            else
                x = MathHelper.Clamp(x, 0, items.Count - 1);
        }

        void Step(int by)
        {
            int x = selected + by;
            int y = 0;
            HandleRollover(ref x, ref y, Rollover);
            Selected = x;
        }

        protected virtual void OnSwipeUp()
        {
            Step(1);
        }

        protected virtual void OnSwipeDown()
        {
            Step(-1);
        }

        protected virtual void OnPopupShowing()
        {
        }

        /// <summary>
        /// Shows (Next) or hides (Previous) the popout, fading over TotalPopoutAnimationTime.
        /// </summary>
        public void StartPopoutFade(AnimationDirection direction)
        {
            bool show = direction != AnimationDirection.Previous;
            if (show == popoutActive)
                return;
            if (show)
                OnPopupShowing();
            popoutActive = show;
            popoutTime = 0;
            UpdateTouchBounds();
            UIManager manager = UIManager.Instance;
            manager.ModalDialogChanged -= Manager_ModalDialogChanged;
            if (show)
            {
                manager.ModalDialog = this;
                manager.ModalDialogChanged += Manager_ModalDialogChanged;
            }
            else
            {
                if (manager.ModalDialog == this)
                    manager.ModalDialog = null;
            }
        }

        /// <summary>
        /// The open popout is the modal dialog, drawn over the page; a press outside it, or
        /// another dialog, closes it.
        /// </summary>
        void Manager_ModalDialogChanged(object sender, EventArgs e)
        {
            if (UIManager.Instance.ModalDialog != this)
                StartPopoutFade(AnimationDirection.Previous);
        }

        /// <summary>
        /// While the popout is open the control is touched over it as well; closed, over itself
        /// alone again.
        /// </summary>
        protected override void UpdateTouchBounds()
        {
            base.UpdateTouchBounds();
            TouchBounds = popoutActive ? Rectangle.Union(Bounds, ScreenBounds) : Bounds;
        }

        public void ReleaseDragLock(int fingerId)
        {
            if (dragLockFinger == fingerId)
                dragLockFinger = -1;
        }

        int ItemAt(Vector2 point)
        {
            Rectangle popout = ScreenBounds;
            if (!popout.Contains(point))
                return -1;
            int index = (int)(point.Y - popout.Y) / CellHeight * Columns + (int)(point.X - popout.X) / CellWidth;
            return index < items.Count ? index : -1;
        }

        internal override void OnFingerPressed(TouchActionEventArgs e)
        {
            base.OnFingerPressed(e);
            pressPosition = e.Position;
            dragged = false;
            dragDirection = 0;
            dragLockFinger = e.ID;
        }

        /// <summary>
        /// A drag further than a few pixels picks its direction once; up and down step the items.
        /// </summary>
        internal override void OnFingerMoved(TouchActionEventArgs e)
        {
            base.OnFingerMoved(e);
            if (dragLockFinger != e.ID)
                return;
            e.Handled = true;
            Vector2 distance = e.Position - pressPosition;
            if (dragged || distance.Length() < UiDevice.Instance.GetPixels(16f))
                return;
            dragged = true;
            repeatTime = 0;
            Action action;
            if (Math.Abs(distance.Y) >= Math.Abs(distance.X))
            {
                dragDirection = distance.Y < 0 ? 1 : -1;
                action = distance.Y < 0 ? DragUpAction : DragDownAction;
            }
            else
            {
                dragDirection = 0;
                action = distance.X < 0 ? DragLeftAction : DragRightAction;
            }
            if (action != null)
                action();
        }

        internal override void OnFingerReleased(TouchActionEventArgs e)
        {
            base.OnFingerReleased(e);
            ReleaseDragLock(e.ID);
            dragDirection = 0;
            RepeatCount = 0;
        }

        /// <summary>
        /// A tap on an item of the open popout picks it and closes the popout; a tap on the
        /// control opens or closes it.
        /// </summary>
        internal override void OnTap(TouchActionEventArgs e)
        {
            base.OnTap(e);
            if (dragged || !Enabled)
                return;
            if (popoutActive)
            {
                int index = ItemAt(e.Position);
                if (index >= 0)
                    Selected = index;
                StartPopoutFade(AnimationDirection.Previous);
            }
            else if (!DisablePopout && items.Count > 0)
                StartPopoutFade(AnimationDirection.Next);
        }

        public override void Update(float p)
        {
            base.Update(p);
            popoutTime += p;
            if (EnableRepeat && dragDirection != 0 && dragged)
            {
                repeatTime += p;
                if (repeatTime >= RepeatInterval)
                {
                    repeatTime = 0;
                    RepeatCount++;
                    Action action = dragDirection > 0 ? DragUpAction : DragDownAction;
                    if (action != null)
                        action();
                }
            }
        }

        protected virtual void RenderButton(RenderingContext context, ref Rectangle bounds)
        {
            context.DrawRectangle(bounds, GetColorFromARGB(BackColor));
            context.DrawBorder(context.SpriteBatch, bounds, BorderWidth, GetColorFromRGBA(BorderColor));
        }

        /// <summary>
        /// HeaderText, or else the selected item's text, with the item's short text under it when
        /// ShowInfoText is set and arrows when the items can be stepped.
        /// </summary>
        protected virtual void DrawText(RenderingContext context, ref Rectangle localBounds, ref Color foreground)
        {
            JogControlItem item = SelectedItem;
            string text = HeaderText ?? (item == null ? null : item.Text);
            context.DrawString(Font, FontSize * FontScale, text, localBounds, HorizontalAlignment.Center, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
            if (ShowInfoText && item != null && !string.IsNullOrEmpty(item.ShortText))
                context.DrawString(Font, FontSize * 0.6f, item.ShortText, localBounds, HorizontalAlignment.Center, VerticalAlignment.Bottom, Trimming.CharacterEllipsis, true, foreground);
            if (ShowScrollArrows && items.Count > 1)
            {
                context.DrawString(Font, FontSize * 0.6f, "\u25B2", localBounds, HorizontalAlignment.Right, VerticalAlignment.Top, Trimming.None, false, foreground);
                context.DrawString(Font, FontSize * 0.6f, "\u25BC", localBounds, HorizontalAlignment.Right, VerticalAlignment.Bottom, Trimming.None, false, foreground);
            }
        }

        protected virtual void DrawItem(RenderingContext context, ref Rectangle rectangle, JogControlItem item, bool showBackground)
        {
            item.Draw(context, ref rectangle, this, item == SelectedItem, false);
        }

        /// <summary>
        /// The popout, faded in or out: each item in its cell, row by row.
        /// </summary>
        protected virtual void RenderFlyout(RenderingContext context)
        {
            float fade = TotalPopoutActiveTime / TotalPopoutAnimationTime;
            if (!popoutActive)
                fade = 1f - fade;
            if (fade <= 0)
                return;
            Rectangle popout = ScreenBounds;
            context.Opacity = fade;
            context.DrawRectangle(popout, GetColorFromARGB(BackColor));
            context.DrawBorder(context.SpriteBatch, popout, BorderWidth, GetColorFromRGBA(BorderColor));
            for (int i = 0; i < items.Count; i++)
            {
                if (HideUnselected && i != selected)
                    continue;
                var cell = new Rectangle(popout.X + i % Columns * CellWidth, popout.Y + i / Columns * CellHeight, CellWidth, CellHeight);
                DrawItem(context, ref cell, items[i], true);
            }
            context.Opacity = 1f;
        }

        public override void Render(RenderingContext context)
        {
            Rectangle bounds = Bounds;
            RenderButton(context, ref bounds);
            Color foreground = Enabled ? UIResources.TextForegroundColor : UIResources.InactiveForegroundColor;
            DrawText(context, ref bounds, ref foreground);
            RenderFlyout(context);
        }

        public override void Dispose()
        {
            if (popoutActive)
                StartPopoutFade(AnimationDirection.Previous);
            base.Dispose();
        }
    }
}
