/*
 * A text bubble drawn on a dark translucent background, and not drawn while the core game is
 * paused. Each instance is kept in a static list from construction until Dispose, so Hide can
 * reach them all at once. AutoHide, fed the elapsed time, hides a bubble after ten seconds.
 */
using System;
using System.Collections.Generic;
using Alvatec.Framework;
using Alvatec.Framework.Threading;
using Alvatec.InfiniteRunway.Core;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    public class InformationBubble : ContainerControl
    {
		/// <summary>
		/// Holds every bubble from its construction until Dispose removes it.
		/// </summary>
		static readonly List<InformationBubble> bubbles = new List<InformationBubble>();

		private UIManager parentUIManager;
		
        public TextBlock Textblock;
		Canvas _backgroundCanvas;
		string text;
		bool paused;
		float shownTime;

        public string Text
        {
            get { return text; }
            // New text restarts the ten-second count.
            set { text = value; Textblock.Text = value; shownTime = 0; }
        }

        public Canvas BackgroundCanvas
        {
            set { _backgroundCanvas = value; }
        }

        public Color TextColor
        {
            set { Textblock.Foreground = value; }
        }

        public HorizontalAlignment TextAlignment
        {
            set { Textblock.TextAlignment = value; }
        }

        public VerticalAlignment VerticalAlignment
        {
            set { Textblock.VerticalTextAlignment = value; }
        }

		public override void UpdateFont ()
		{
			base.UpdateFont();
			if (Textblock != null)
				Textblock.FontSize = FontSize;
		}

		void InfiniteRunwayPaused (object sender, EventArgs e)
		{
			// Reads the pause state from the core that raised the event.
			paused = ((InfiniteRunwayCore)sender).IsPaused;
		}

        public InformationBubble(Rectangle bounds, string text)
        {
			bubbles.Add(this);
			parentUIManager = UIManager.Instance;
			Bounds = bounds;
			_backgroundCanvas = new Canvas { BackgroundColor = new Color(20, 20, 40, 200) };
			Textblock = new TextBlock { FontSize = 18 };
			CreateTextblockBindings();
			Text = text;
			// The pause handler is added only when a core exists at this point, and it is removed
			// in Dispose under the same check.
			if (InfiniteRunwayCore.Instance != null)
				InfiniteRunwayCore.Instance.Paused += InfiniteRunwayPaused;
        }

        /// <summary>
        /// The background, then the text inside it; nothing while hidden, empty or paused.
        /// </summary>
        public override void Render(RenderingContext context)
        {
			if (!IsVisible || paused || string.IsNullOrEmpty(text))
				return;
			// The background and text are placed on every render, so they follow the bubble's
			// bounds; the text sits 10 pixels in from the sides and 6 from top and bottom.
			_backgroundCanvas.Bounds = Bounds;
			_backgroundCanvas.Render(context);
			var inner = Bounds;
			inner.Inflate(-10, -6);
			Textblock.Bounds = inner;
			Textblock.Render(context);
        }

		public override void Dispose ()
		{
			bubbles.Remove(this);
			if (InfiniteRunwayCore.Instance != null)
				InfiniteRunwayCore.Instance.Paused -= InfiniteRunwayPaused;
			base.Dispose();
		}

        /// <summary>
        /// Hides every bubble shown.
        /// </summary>
        public static void Hide()
        {
            foreach (var bubble in bubbles)
                bubble.SetHidden(true);
        }

        public void SetHidden(bool hidden)
        {
            this.IsVisible = !hidden;
            // Showing or hiding also restarts the count.
            this.shownTime = 0;
        }

        /// <summary>
        /// A hint hides itself after ten seconds shown.
        /// </summary>
        internal void AutoHide(float p)
        {
			// Time counts even while hidden; reaching the limit only acts on a visible bubble.
			shownTime += p;
			if (IsVisible && shownTime > 10)
				SetHidden(true);
        }

		/// <summary>
		/// The text wraps inside the bubble, white and centred unless set otherwise.
		/// </summary>
		void CreateTextblockBindings ()
		{
			Textblock.TextWrapping = TextWrapping.Wrap;
			Textblock.Foreground = Color.White;
			Textblock.TextAlignment = HorizontalAlignment.Center;
			Textblock.VerticalTextAlignment = VerticalAlignment.Center;
		}
    }
}
