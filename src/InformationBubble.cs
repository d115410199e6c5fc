using System;
using Alvatec.Framework;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Bubble that shows text over a background canvas; AutoHide takes the elapsed time.
    /// </summary>
    public class InformationBubble : ContainerControl
    {
		private UIManager parentUIManager;
		
        public TextBlock Textblock;
		Canvas _backgroundCanvas;

        public string Text
        {
            set { }
        }

        public Canvas BackgroundCanvas
        {
            set { }
        }

        public Color TextColor
        {
            set { }
        }

        public HorizontalAlignment TextAlignment
        {
            set { }
        }

        public VerticalAlignment VerticalAlignment
        {
            set { }
        }

		public override void UpdateFont ()
		{
		}

		/// <summary>
		/// Handler for the pause event, held by the bubble's own code.
		/// </summary>
		void InfiniteRunwayPaused (object sender, EventArgs e)
		{
		}

        public InformationBubble(Rectangle bounds, string text)
        {
        }

        public override void Render(RenderingContext context)
        {
        }

		/// <summary>
		/// Dispose is where the bubble's event hooks and child controls are released.
		/// </summary>
		public override void Dispose ()
		{
		}

        public void SetHidden(bool hidden)
        {
            this.IsVisible = !hidden;
        }

        internal void AutoHide(float p)
        {
        }

		void CreateTextblockBindings ()
		{
		}
    }
}
