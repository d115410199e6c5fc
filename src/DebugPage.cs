using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Debug page with livery screenshots, aircraft stress tests and a wind test.
	/// </summary>
	public class DebugPage : HUDPageBase
	{
		private Canvas controlsPanel;

		/// <summary>
		/// Airplanes wait here to join the flight, one a frame, on the game's own thread: the
		/// stress test's timer and the asynchronous adding put them here from other threads.
		/// </summary>
		readonly ConcurrentQueue<System.Action> pendingAirplanes = new ConcurrentQueue<System.Action>();
		System.Timers.Timer stressTestTimer;
		int airplaneCount;
		readonly System.Random random = new System.Random();

		/// <summary>
		/// A column of buttons over the flight, left of the flight controls' right-hand column.
		/// </summary>
		public DebugPage()
		{
			ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
			ColumnDefinitions.Add(new ColumnDefinition(240f, 0f));
			ColumnDefinitions.Add(new ColumnDefinition(160f, 0f));
			RowDefinitions.Add(new RowDefinition(0f, 1f));
			controlsPanel = new Canvas();
			controlsPanel.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f));
			AddChild(1, 0, controlsPanel);
			AddButton("Livery screenshots", LiveryScreenshots);
			AddButton("Stress test", AirplanesStressTest);
			AddButton("Add all airplanes", AddAllAirplanes);
			AddButton("All at nearest airport", AddAllAirplanesAtNearestAirport);
			AddButton("Wind test", WindTest);
			AddButton("Test script", () => RunScript(new DebugTestScript(InfiniteRunwayCore.Instance.Aircraft.State.NearestAirport.Coordinate)));
			AddButton("Edge test script", () => RunScript(new EdgeTestScript()));
			AddButton("Demo", () => RunScript(new AirbusDemoScript()));
		}

		/// <summary>
		/// The script runs in the flight from now on.
		/// </summary>
		static void RunScript(Alvatec.Scripting.Script script)
		{
			InfiniteRunwayGame.Script = script;
			InfiniteRunwayGame.StartScript(PlayMode.SinglePlayer);
		}

		void AddButton(string text, System.Action action)
		{
			var button = new Button(text, false) { Margin = new Margin(4, 4) };
			button.ButtonClicked += (sender, e) => action();
			controlsPanel.RowDefinitions.Add(new RowDefinition(56f, 0f));
			controlsPanel.AddChild(0, controlsPanel.RowDefinitions.Count - 1, button);
		}

		/// <summary>
		/// The graphs show while the page does.
		/// </summary>
		public override void NavigatedTo()
		{
			GraphicsManager.Enabled = true;
		}

		public override void NavigatedFrom()
		{
			GraphicsManager.Enabled = false;
			GraphicsManager.Clear();
			if (stressTestTimer != null)
			{
				stressTestTimer.Dispose();
				stressTestTimer = null;
			}
		}

		/// <summary>
		/// Shows each livery of the flight's aircraft in turn and keeps a picture of each.
		/// </summary>
		private void LiveryScreenshots()
		{
			liveryIndex = -1;
			liveryScreenshotsInProgress = true;
			NextLivery();
		}
		
		private void NextLivery()
		{
			var core = InfiniteRunwayCore.Instance;
			LiveryDefinition[] liveries = core.Aircraft.DataModel.Liveries;
			liveryIndex++;
			screenshotTime = 0;
			liveryScreenshotsInProgress = liveries != null && liveryIndex < liveries.Length;
			if (liveryScreenshotsInProgress)
			{
				core.CurrentSituation.LiveryId = liveries[liveryIndex].ID;
			}
		}

		/// <summary>
		/// Which livery is next and whether the screenshot run is in progress; Update advances the
		/// run using screenshotTime.
		/// </summary>
		int liveryIndex = 0;
		bool liveryScreenshotsInProgress = false;
        float screenshotTime;

		/// <summary>
		/// A livery is pictured once it has shown for a second; then comes the next. The graphs
		/// follow the flight's speed, height and controls.
		/// </summary>
		public override void Update(float p)
		{
			base.Update(p);
			var core = InfiniteRunwayCore.Instance;
			if (core == null || core.Aircraft == null)
			{
				return;
			}
			System.Action add;
			if (pendingAirplanes.TryDequeue(out add))
			{
				add();
			}
			screenshotTime += p;
			AircraftState state = core.Aircraft.State;
			GraphicsManager.PushData("Airspeed (kt)", state.IndicatedAirspeedKts, Color.Yellow);
			GraphicsManager.PushData("Altitude AGL (m)", state.AltitudeAGL, Color.LightGreen);
			GraphicsManager.PushData("Roll", core.FlightCommands.RollAxis.Value, Color.Orange);
			GraphicsManager.PushData("Pitch", core.FlightCommands.PitchAxis.Value, Color.Cyan);
		}

		/// <summary>
		/// The picture is taken as the page is drawn: the flight is on the screen, the pages not yet.
		/// </summary>
		public override void Render(RenderingContext context)
		{
			if (liveryScreenshotsInProgress && screenshotTime >= 1f)
			{
				var core = InfiniteRunwayCore.Instance;
				GraphicsDevice device = context.Game.GraphicsDevice;
				var pixels = new Color[device.PresentationParameters.BackBufferWidth * device.PresentationParameters.BackBufferHeight];
				device.GetBackBufferData(pixels);
				string folder = Path.Combine(FileSystem.DocumentsRoot, "Screenshots");
				Directory.CreateDirectory(folder);
				using (var texture = new Texture2D(device, device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight))
				using (Stream file = File.Create(Path.Combine(folder, imgIndex++ + " " + core.Aircraft.DataModel.ShortName + " " + core.Aircraft.DataModel.Liveries[liveryIndex].Name + ".png")))
				{
					texture.SetData(pixels);
					texture.SaveAsPng(file, texture.Width, texture.Height);
				}
				NextLivery();
			}
			base.Render(context);
			GraphicsManager.Render();
		}

		int imgIndex;

		/// <summary>
		/// Starts, or stops, adding a random airplane every second at the next parking spot.
		/// </summary>
        private void AirplanesStressTest()
        {
			if (stressTestTimer != null)
			{
				stressTestTimer.Dispose();
				stressTestTimer = null;
				return;
			}
			stressTestTimer = new System.Timers.Timer(1000);
			stressTestTimer.Elapsed += stressTestTimer_Elapsed;
			stressTestTimer.Start();
        }

		private void stressTestTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			pendingAirplanes.Enqueue(() => AddRandomAirplane(Parking(airplaneCount), 0f));
        }
        
        private void AddAllAirplanes()
        {
			AddAllAirplanesAsync();
        }

        /// <summary>
        /// async void: exceptions escape to the synchronisation context and callers cannot await
        /// it. Each aircraft of the list joins the flight a tenth of a second after the last, beside
        /// the user's aircraft and as high.
        /// </summary>
        async private void AddAllAirplanesAsync()
        {
			for (int i = 0; i < AircraftManager.Instance.Aircrafts.Count; i++)
			{
				AircraftDataModel model = AircraftManager.Instance.Aircrafts[i];
				float offset = 60f * (i + 1);
				pendingAirplanes.Enqueue(() =>
				{
					AircraftState state = InfiniteRunwayCore.Instance.Aircraft.State;
					AddAirplane(model, new StartLocation { Position = new Vector3(state.Position.X + offset, 0f, state.Position.Z), Heading = state.HeadingTrue }, state.AltitudeAGL);
				});
				await Task.Delay(100);
			}
        }
        
		/// <summary>
		/// Each aircraft of the list at its parking spot of the airport the flight started at.
		/// </summary>
        private void AddAllAirplanesAtNearestAirport()
        {
			foreach (AircraftDataModel model in AircraftManager.Instance.Aircrafts)
			{
				AddAirplane(model, Parking(airplaneCount), 0f);
			}
        }

		/// <summary>
		/// The parking spots of the airport the flight started at: a row 100 m right of the runway
		/// (which starts at the world's origin along the situation's heading), 40 m apart, facing it.
		/// </summary>
		static StartLocation Parking(int index)
		{
			float heading = InfiniteRunwayCore.Instance.CurrentSituation.StartHeading;
			float angle = MathHelper.ToRadians(heading);
			var along = new Vector3((float)System.Math.Sin(angle), 0, -(float)System.Math.Cos(angle));
			var right = new Vector3(-along.Z, 0, along.X);
			return new StartLocation { Position = right * 100f + along * (40f * index), Heading = heading - 90f };
		}

		private void AddRandomAirplane(StartLocation parking, float altitude)
		{
			var aircrafts = AircraftManager.Instance.Aircrafts;
			AddAirplane(aircrafts[random.Next(aircrafts.Count)], parking, altitude);
        }

		/// <summary>
		/// An aircraft that nobody flies, standing at the place (altitude above the ground).
		/// </summary>
		private void AddAirplane(AircraftDataModel model, StartLocation location, float altitude)
		{
			var core = InfiniteRunwayCore.Instance;
			var aircraft = new UserAircraft(false);
			aircraft.Create(model, core.PhysicsEngine, core.Atmosphere);
			aircraft.ResetPosition(location.Position + new Vector3(0f, altitude, 0f), location.Heading, 0f);
			aircraft.UpdateAircraftState(0f);
			core.AddAircraft(aircraft);
			airplaneCount++;
		}
        
		/// <summary>
		/// The weather turns windy at once: wind, gusts and no turbulence.
		/// </summary>
		private static void WindTest()
		{
			var core = InfiniteRunwayCore.Instance;
			core.CurrentSituation.FlightConditionsId = (int)FlightConditionsType.Windy;
			core.RefreshSituationEnvironmentData(true, true, false, false, false);
        }

        string timelapseID;
    }
}
