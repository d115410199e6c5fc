/*
 * Builds a page of text and navigation buttons and wires each button to the page it opens. The
 * constructor does all the work. It creates a title, the version and the product id near the
 * bottom, a Quit button near the top left, Back at the lower left, and a centred column of buttons
 * stacked by their bottom margins, then adds them all to the inherited main grid. Most buttons
 * only hand a new page to PageManager. Missions first goes through a download page and refreshes
 * the aircraft's mission set once the download finishes.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Alvatec.Framework;
using System.Runtime.Serialization.Json;
using ModernHttpClient;

using System.Net.Http.Headers;
using System.Net.Http;
using System.Security.Cryptography;
using InfiniteFlight;
using System.Linq;
using System.IO;
using InfiniteFlight.DataTypes;
using System.Collections;
using Microsoft.WindowsAzure.MobileServices;
using System.Net.NetworkInformation;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using Alvatec.InfiniteRunway.Utils;

namespace Alvatec.InfiniteRunway
{
	public class AboutPage : PageBase
	{
		public AboutPage ()
		{
			// The width is capped at 600 pixels, so on a screen 1024 wide the text blocks are 600
			// wide; only the rectangle's width is used below.
			var rect = new Rectangle(0, 0,	Math.Min(600, UiDevice.Instance.ScreenWidth), UiDevice.Instance.ScreenHeight);
			
			
			// Centred across the page and pushed 180 pixels down from the top by its margin.
			var titleTextControl = new TextBlock () { 
				Width = rect.Width, Height = 60, TextAlignment = Alvatec.Framework.HorizontalAlignment.Center,
				HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Center,
				Margin = new Margin(0, 180, 0, 0),
				Foreground = new Color(85, 160, 20, 255),
				Text = "Alvatec.InfiniteFlight",
                FontSize = 40
			};
			
			mainGrid.AddChild (titleTextControl);

			// Bottom-aligned with an 80-pixel bottom margin, so it sits above the product id,
			// whose bottom margin is 20.
			var versionTextControl = new TextBlock () { 
				Width = rect.Width, Height = 20, TextAlignment = Alvatec.Framework.HorizontalAlignment.Center,
				HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Center, 
				VerticalAlignment = Alvatec.Framework.VerticalAlignment.Bottom,
				Margin = new Margin(0, 20, 0, 80),
				Foreground = new Color (150, 150, 150, 255),
				Text = "Version " + Helpers.GetVersion(),
			};

			mainGrid.AddChild (versionTextControl);
			
			var productIDTextControl = new TextBlock () { 
				Width = rect.Width, Height = 20, TextAlignment = Alvatec.Framework.HorizontalAlignment.Center,
				HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Center, 
				VerticalAlignment = Alvatec.Framework.VerticalAlignment.Bottom,
				Margin = new Margin(0, 20, 0, 20),
                Foreground = new Color (50, 50, 150, 255),
				Text = UI.Platform.ProductId,
			};
			
			mainGrid.AddChild (productIDTextControl);

			// The left margin puts the button at the left edge of a 600-wide band centred on the
			// screen: on a 1024-wide screen that is (1024 - 600) / 2 = 212 pixels.
			var quitButton = new Button () {
				Margin = new Margin((UiDevice.Instance.ScreenWidth - 600) / 2, 50, 0, 0), Width = 150, Height = 75,
				Text = "Quit",
				BackgroundColor = new Color (150, 50, 50, 150),
				VerticalAlignment = Alvatec.Framework.VerticalAlignment.Top,
				HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Left
			};
            // Exits only after the dialog closes with "Yes".
            quitButton.Clicked += delegate
            {
				MessageBox.Show( Localize("Quit?"),
				                     Localize("Leave Infinite Flight?"),
			                     MessageBoxButton.YesNo, result => {
					if (result == MessageBoxResult.Yes)
					{
						InfiniteRunwayGame.Instance.Exit();
					}
				});
            };
          
			// Bottom margins stack the centred buttons up the page: Transparency at 100, Missions
			// 180, Credits 260, Regions 340, Lessons 420. Each is 75 tall, so neighbours are 5
			// pixels apart.
			var missionsButton = new Button () {
				Margin = new Margin(0, 0, 0, 180), Width = 150, Height = 75,
				VerticalAlignment = Alvatec.Framework.VerticalAlignment.Bottom,
				HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Center,
				BackgroundColor = new Color (50, 50, 150, 150),
				Text = Localize( "Missions" ),
			};
			missionsButton.Clicked += delegate {
				// The download page gets the bundle's path under Resources and a flag; the handler
				// below runs when it reports completion.
				var page = new DownloadPage(Path.Combine("Resources", "Missions.zip"), true);
				// The old missions from the core bundle source are dropped first, then the
				// missions found in the Missions folder under the documents root are merged into
				// the set. Only after that does the missions page open, so it lists the refreshed
				// set.
				page.DownloadingDidComplete += delegate {
					((UIAircraft)DI.Aircraft).missions.RemoveWhere(x => x.Source == Source.CoreBundle3d);
					var dir = Path.Combine(FileSystem.DocumentsRoot, "Missions");
					((UIAircraft)DI.Aircraft).missions.UnionWith(LiveIO.FindMissions( dir ));
					PageManager.SetNextPage(new MissionsPage());
				};
				// The download page is shown first; the missions page follows only through the
				// completion handler above.
				PageManager.SetNextPage(page);
			};

			var privacyButton = new Button () {
				Margin = new Margin(0, 0, 0, 100), Width = 150, Height = 75,
				VerticalAlignment = Alvatec.Framework.VerticalAlignment.Bottom,
				HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Center,
				BackgroundColor = new Color (50, 50, 150, 150),
				Text = Localize( "Transparency" ),
			};

            privacyButton.Clicked += delegate
            {
				PageManager.SetNextPage(new TransparencyPage());
            };

            var creditsButton = new Button(Localize("Credits"), false) { Margin = new Margin(0, 0, 0, 260), Width = 150, Height = 75, VerticalAlignment = Alvatec.Framework.VerticalAlignment.Bottom, HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Center };
            creditsButton.ButtonClicked += (sender, e) => PageManager.SetNextPage(new CreditsPage());
            var regionsButton = new Button(Localize("Regions"), false) { Margin = new Margin(0, 0, 0, 340), Width = 150, Height = 75, VerticalAlignment = Alvatec.Framework.VerticalAlignment.Bottom, HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Center };
            regionsButton.ButtonClicked += (sender, e) => PageManager.SetNextPage(new RegionsPage());
            // The home page wires its buttons when it is shown, so Back starts it anew.
            var backButton = new Button(Localize("Back"), false) { Margin = new Margin(20, 0, 0, 20), Width = 150, Height = 75, VerticalAlignment = Alvatec.Framework.VerticalAlignment.Bottom, HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Left };
            backButton.ButtonClicked += (sender, e) => PageManager.ResetPage(new IntroPage());
            mainGrid.AddChild(creditsButton);
            mainGrid.AddChild(regionsButton);
            mainGrid.AddChild(backButton);

            // The buttons go in after the text blocks, so they lie over them.
            mainGrid.AddChild(privacyButton);
            
			
			mainGrid.AddChild(quitButton);
			mainGrid.AddChild(missionsButton);
			// The highest button of the centred column, 420 pixels up from the bottom.
			var lessonsButton = new Button(Localize("Lessons"), false) { Margin = new Margin(0, 0, 0, 420), Width = 150, Height = 75, VerticalAlignment = Alvatec.Framework.VerticalAlignment.Bottom, HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Center };
			lessonsButton.ButtonClicked += (sender, e) => PageManager.SetNextPage(new FlightLessonsHelpPage());
			mainGrid.AddChild(lessonsButton);
		}
	}
}
