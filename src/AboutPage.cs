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
using InfiniteFlight.Common;
using System.Linq;
using System.IO;
using InfiniteFlight.DataTypes;
using System.Collections;
using Microsoft.WindowsAzure.MobileServices;
using System.Net.NetworkInformation;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using Alvatec.InfiniteRunway.Utils;

namespace Alvatec.InfiniteRunway
{
	public class AboutPage : PageBase
	{
		public AboutPage ()
		{
			// Content is at most 600 pixels wide; on narrower screens it takes the full screen
			// width.
			var rect = new Rectangle(0, 0,	Math.Min(600, DeviceSettings.ScreenWidth), DeviceSettings.ScreenHeight);
			
			
			var titleTextControl = new TextBlock () { 
				Bounds = rect, 
				HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Center,
				Margin = new Thickness(0, 180, 0, 0),
				TextColor = new Color(85, 160, 20, 255),
				Text = "Alvatec.InfiniteFlight",
                FontSize = 40
			};
			
			AddToTopLayer (titleTextControl);

			var versionTextControl = new TextBlock () { 
				Bounds = rect, 
				HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Center, 
				VerticalAlignment = Alvatec.Framework.VerticalAlignment.Bottom,
				Margin = new Thickness(0, 20, 0, 80),
				TextColor = new Color (150, 150, 150, 255),
				Text = "Version " + Helpers.GetVersion(),
				ScaleText = true
			};

			AddToTopLayer (versionTextControl);
			
			var productIDTextControl = new TextBlock () { 
				Bounds = rect, 
				HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Center, 
				VerticalAlignment = Alvatec.Framework.VerticalAlignment.Bottom,
				Margin = new Thickness(0, 20, 0, 20),
                TextColor = new Color (50, 50, 150, 255),
				Text = UI.Platform.ProductId,
				ScaleText = true
			};
			
			AddToTopLayer (productIDTextControl);

			var quitButton = new Button () {
				Bounds = new Rectangle ((DeviceSettings.ScreenWidth - 600) / 2, 50, 150, 75),
				Text = "Quit",
				BackgroundColor = new Color (150, 50, 50, 150),
				VerticalAlignment = Alvatec.Framework.VerticalAlignment.Bottom,
				HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Center
			};
            // Exits only after the dialog closes with the localized "Yes", compared as the
            // button's localized text.
            quitButton.Clicked += delegate
            {
				var result = MessageBox.Show( Localize("Quit?"),
				                     Localize("Leave Infinite Flight?"),
			                     new MessageBoxButton[] {Localize("Yes"), Localize("No")});
				result.Closed += delegate(object s, EventArgs e_) {
					if (result.Result == Localize("Yes"))
					{
						me.Exit();
					}
				};
            };
          
			var missionsButton = new Button () {
				Bounds = new Rectangle(DeviceSettings.ScreenWidth / 2 - 75, DeviceSettings.ScreenHeight - 75 - 180, 150, 75),
				VerticalAlignment = Alvatec.Framework.VerticalAlignment.Bottom,
				HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Center,
				BackgroundColor = new Color (50, 50, 150, 150),
				Text = Localize( "Missions" ),
			};
			// Opens the download page first; the missions page is pushed only after
			// DownloadingDidComplete fires.
			missionsButton.Clicked += delegate {
				var page = new DownloadPage(Path.Combine("Resources", "Missions.zip"), true);
				page.DownloadingDidComplete += delegate {
					((UIAircraft)DI.Aircraft).missions.RemoveWhere(x => x.Source == Source.CoreBundle3d);
					var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Missions");
					((UIAircraft)DI.Aircraft).missions.UnionWith(LiveIO.FindMissions( dir ));
					var page2 = new MissionsPage();
					Stack.Push(page2);
					Invalidate();
				};
				(Stack.Peek() as PageBase).RefreshOnResume=true;
				Stack.Push(page);
				Invalidate();
			};

			var privacyButton = new Button () {
				Bounds = new Rectangle(DeviceSettings.ScreenWidth / 2 - 75, DeviceSettings.ScreenHeight - 75 - 100, 150, 75),
				VerticalAlignment = Alvatec.Framework.VerticalAlignment.Bottom,
				HorizontalAlignment = Alvatec.Framework.HorizontalAlignment.Center,
				BackgroundColor = new Color (50, 50, 150, 150),
				Text = Localize( "Transparency" ),
			};

            privacyButton.Clicked += delegate
            {
                var page = new TransparencyPage();
				Stack.Push(page);
				Invalidate();
            };

            // Only these three buttons go through AddControl; the text blocks were added to the
            // top layer.
            AddControl(privacyButton);
            
			
			AddControl(quitButton);
			AddControl(missionsButton);
		}
	}
}
