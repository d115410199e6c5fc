using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Alvatec.Framework;
using Microsoft.Xna.Framework.Content;
using Alvatec.InfiniteRunway.UI;

using System.Runtime.CompilerServices;
using Alvatec.InfiniteRunway.UI.Controls;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Base for all pages: size, background, visibility and navigation hooks.
	/// </summary>
	public class PageBase
    {
        /// <summary>
        /// Static, so one image is shared by all pages. ContentCache is also shared, so everything
        /// loaded through it lives as long as the cache.
        /// </summary>
        protected static Texture2D MainBackgroundImage;
        public static ContentManager ContentCache;
        int width;
        int height;
        Texture2D backgroundImage;
        bool visible;
        /// <summary>
        /// Pages draw their background unless they turn this off.
        /// </summary>
        bool showBackground = true;

		UIManager uiManager;

        public Vector2 AdPosition { set { } }
        public Texture2D BackgroundImage { set { } }
        public Rectangle Bounds { set { } }

        public bool Visible
        {
            set { visible = value; }
        }

        public bool ShowBackground
        {
            set { showBackground = value; }
        }

        public UIManager UIManager
        {
            set { uiManager = value; }
        }

		public PageBase()
        { }

		/// <summary>
		/// Overrides must match this spelling, Udpate. A method named Update would not override it.
		/// </summary>
		public virtual void Udpate(float dt)
        { }

        public virtual void Resize(int width, int height)
		{
		}

		public virtual void Render(RenderingContext context)
		{
		}

        protected virtual void RenderBackground(RenderingContext context)
        { }

        public virtual void OnNavigatedTo()
        { }

        private void backButtonClicked(object sender, EventArgs e)
        { }

        /// <summary>
        /// Receives the page being navigated to, so a page can act differently depending on where
        /// the user goes next.
        /// </summary>
        public virtual void OnNavigatedFrom(PageBase nextPage)
        { }

        public virtual void Destroy()
		{
		}

		protected void LoadFromXaml(string path)
        { }
    }
}
