using System.Net.Http;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;

using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Debug page with livery screenshots, aircraft stress tests and a wind test.
	/// </summary>
	public class DebugPage : HUDPageBase
	{
		private Canvas controlsPanel;

		public DebugPage()
		{
		}

		private void LiveryScreenshots()
		{
		}
		
		private void NextLivery()
		{
		}

		/// <summary>
		/// Which livery is next and whether the screenshot run is in progress; Update advances the
		/// run using screenshotTime.
		/// </summary>
		int liveryIndex = 0;
		bool liveryScreenshotsInProgress = false;
        float screenshotTime;

		public override void Update(float p)
		{
		}

		int imgIndex;

        private void AirplanesStressTest()
        {
        }

		private void t_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
        }
        
        private void AddAllAirplanes()
        {
        }

        /// <summary>
        /// async void: exceptions escape to the synchronisation context and callers cannot await
        /// it.
        /// </summary>
        async private void AddAllAirplanesAsync()
        {
        }
        

        private void AddAllAirplanesAtNearestAirport()
        {
        }

		private void AddRandomAirplane(StartLocation parking, float altitude)
		{
        }
        
		private static void WindTest()
		{
        }

        string timelapseID;
    }
}
