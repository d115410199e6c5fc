using System;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway.UI
{
	public class NotamItemControl : Grid
    {
        Notam notam;

        public NotamItemControl(Notam notam)
		{
		}

		private void optionsButton_ButtonClicked(object sender, EventArgs e)
        { }

        /// <summary>
        /// async void, so the caller cannot await it and an exception thrown here is not returned
        /// to the caller.
        /// </summary>
        async void titleTextBlock_Clicked(object sender, EventArgs e)
        { }
    }
}
