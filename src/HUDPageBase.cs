using Microsoft.Xna.Framework;

using Alvatec.InfiniteRunway.Core;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Base for in-flight pages.
    /// </summary>
    public class HUDPageBase : Grid
    {
        public bool ShowHUD { get; set; }

        /// <summary>
        /// Play state in which the page is shown; IGC unless a subclass sets another.
        /// </summary>
        public PlayState VisibleMode { get; set; }

        public bool DisableUITimeout { get; set; }

        /// <summary>
        /// Hooks called when the page is shown or left.
        /// </summary>
        public virtual void NavigatedTo()
        {
        }

        public bool IsFullScreen { get; set; }

        public virtual void NavigatedFrom()
        {
        }

        /// <summary>
        /// Puts another in-flight page in this one's place, shows it and lets this one go.
        /// </summary>
        public void ShowPage(HUDPageBase page)
        {
            ((Grid)Parent).ReplaceChild(this, page);
            NavigatedFrom();
            page.NavigatedTo();
            Dispose();
        }

        public HUDPageBase()
        {
            VisibleMode = PlayState.IGC;
        }
    }
}
