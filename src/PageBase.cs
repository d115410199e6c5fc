/*
 * Base for the program's pages. Each page lays out its controls in mainGrid, which takes the
 * page's bounds, and Update and Render pass through to the grid after the background is drawn.
 * Subclasses hook in through Resize, OnNavigatedTo, OnNavigatedFrom and Destroy, the last of which
 * disposes the grid.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Alvatec.Framework;
using Microsoft.Xna.Framework.Content;
using Alvatec.InfiniteRunway.UI;

using System.Runtime.CompilerServices;

namespace Alvatec.InfiniteRunway
{
	public class PageBase
    {
        /// <summary>
        /// Shared by every page and loaded at most once, by the first page constructed after
        /// ContentCache is set.
        /// </summary>
        protected static Texture2D MainBackgroundImage;
        public static ContentManager ContentCache;
        int width;
        int height;
        Texture2D backgroundImage;
        bool visible;
        bool showBackground = true;

		UIManager uiManager;

        /// <summary>
        /// The page's controls; the page fills the screen with it.
        /// </summary>
        protected internal Grid mainGrid = new Grid();

        public Vector2 AdPosition { set { } }
        public Texture2D BackgroundImage { set { backgroundImage = value; } }

        public Rectangle Bounds
        {
            get { return new Rectangle(0, 0, width, height); }
            // Setting the bounds stores the size, gives the grid the same rectangle, and then
            // calls Resize with the new width and height. The getter always starts at 0, 0.
            set
            {
                width = value.Width;
                height = value.Height;
                mainGrid.Bounds = value;
                Resize(width, height);
            }
        }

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
            get { return uiManager; }
            set { uiManager = value; }
        }

		public PageBase()
        {
            // Pages constructed before ContentCache is assigned get no shared background until a
            // later page loads it.
            if (MainBackgroundImage == null && ContentCache != null)
                MainBackgroundImage = ContentCache.Load<Texture2D>("Textures/Background");
        }

		public virtual void Update(float dt)
        {
            mainGrid.Update(dt);
        }

        public virtual void Resize(int width, int height)
		{
		}

		public virtual void Render(RenderingContext context)
		{
            RenderBackground(context);
            mainGrid.Render(context);
		}

        protected virtual void RenderBackground(RenderingContext context)
        {
            // A page's own image takes precedence over the shared one. With neither image, or with
            // ShowBackground false, nothing is drawn.
            Texture2D image = backgroundImage ?? MainBackgroundImage;
            if (showBackground && image != null)
                context.Draw(image, Bounds, Color.White);
        }

        public virtual void OnNavigatedTo()
        { }

        private void backButtonClicked(object sender, EventArgs e)
        {
            PageManager.GoBack();
        }

        /// <summary>
        /// The text for key, through the one lookup of Strings.
        /// </summary>
        protected string Localize(string key)
        {
            return Strings.Get(key);
        }

        public virtual void OnNavigatedFrom(PageBase nextPage)
        { }

        public virtual void Destroy()
		{
            mainGrid.Dispose();
		}

		protected void LoadFromXaml(string path)
        { }
    }
}
