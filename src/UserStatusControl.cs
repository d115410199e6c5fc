#region Using directives

using System;
using Microsoft.Xna.Framework;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Status bar grid. It draws nothing in IPADAPP play mode.
    /// </summary>
    public class UserStatusControl : Grid
    {
        TextBlock statusTextblock;
        TextBlock userAccountTextblock;
        TextBlock flightTimeTextBlock;
        Button settingsButton;
        Button helpButton;

        ContextMenuEx userContextMenu;

        PlayMode playMode;

        public PlayMode PlayMode
        {
            set
            {
                this.playMode = value;
            }
        }

        public UserStatusControl()
        {
        }

        public override void Render(RenderingContext context)
        {
            // In IPADAPP mode the whole control, children included, is skipped.
            if (playMode != PlayMode.IPADAPP)
            {
                base.Render(context);
            }
        }

        /// <summary>
        /// Each click flips the console's visibility.
        /// </summary>
        private static void displayProcessing_OnClick(object sender, EventArgs e)
        {
            DynamicConsole.IsVisible = !DynamicConsole.IsVisible;
        }

        private static void togglePiP_OnClick(object sender, EventArgs e)
        {
            PipManager.IsPipVisible = !PipManager.IsPipVisible;
        }

        /// <summary>
        /// Opens the profile settings page. A sender that is not a UIButton is ignored.
        /// </summary>
        private static void settingsButton_OnClick(object sender, EventArgs e)
        {
            UIButton button = sender as UIButton;
            if (button != null)
            {
                GameManager.Instance.GoToPage<PageSetting>(PlayMode.NORMAL, PageSettingType.Profile, button, button, false);
            }
        }

        /// <summary>
        /// Opens the help page. A sender that is not a UIButton is ignored.
        /// </summary>
        private static void helpButton_OnClick(object sender, EventArgs e)
        {
            var button = sender as UIButton;
            if (button != null)
            {
                GameManager.Instance.GoToPage<PageHelp>(PlayMode.NORMAL, 0, null, button, false);
            }
        }
    }
}
