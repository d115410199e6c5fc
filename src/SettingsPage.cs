using System;
using Alvatec.Framework;
using InfiniteFlight;
using InfiniteFlight.Common;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using UIKit;
using Foundation;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;
using InfiniteFlight.DataTypes;
using Alvatec.InfiniteRunway.Utils;

namespace Alvatec.InfiniteRunway
{
	public class SettingsPage : PageBase
	{
		/// <summary>
		/// Separate volume sliders for aircraft sounds and air traffic control.
		/// </summary>
		Slider airplaneSoundsSlider;
		Slider atcSoundsSlider;

        public SettingsPage()
        {
        }

        public override void OnNavigatedTo()
		{
		}

        public override void OnNavigatedFrom(PageBase nextPage)
        {
        }

        /// <summary>
        /// Completion callback for an asynchronous operation, handed its IAsyncResult.
        /// </summary>
        void Callback(IAsyncResult ar)
		{
		}

        /// <summary>
        /// Runs as the advanced options grid adds each item.
        /// </summary>
        void advancedOptionsPropertyGrid_AddingItem(object sender, PropertyGridItemEventArgs e)
        {
        }

        void ProductsRestoreComplete(object sender, RestoreTransactionEventArgs e)
        {
        }
    }
}
