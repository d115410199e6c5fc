/*
 * Base for mission scripts. It stores mission metadata in the Attributes dictionary through
 * setters, lazily loads the mission icon from the stored icon path, and hands the subclass's
 * Situation to the game in SetStartPosition. ShowMessage and ResetWeather do not act at the call:
 * each starts an action whose transition delegate does the work and then removes that same action.
 */
using Alvatec.Scripting;
using Alvatec.Simulation.Scenery;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RunwayEngine.Chat;
using RunwayEngine.Chat.Services;
using System;
using Alvatec.InfiniteRunway.Core;
using Alvatec.Analytics.Clients;

namespace Alvatec.InfiniteRunway
{
	public abstract partial class InfiniteFlightScript : Script
	{
		private Texture2D icon;
		private bool imageChecked;
		private MissionType missionType;
		private string iconPath;

		public abstract SituationStartLocation Situation { get; }

		public Guid[] RequiredPackages
		{
			set
			{
				// Overwrites an existing key or adds a new one, so repeated sets leave a single
				// entry holding the latest value; the other metadata setters below follow the same
				// pattern.
				if (Attributes.ContainsKey("RequiredPackages"))
					Attributes["RequiredPackages"] = value;
				else
					Attributes.Add("RequiredPackages", value);
			}
		}

		public Guid MissionID
		{
			set
			{
				if (Attributes.ContainsKey("MissionID"))
					Attributes["MissionID"] = value;
				else
					Attributes.Add("MissionID", value);
			}
		}

		public bool AvailableInTrial
		{
			set
			{
				if (Attributes.ContainsKey("AvailableInTrial"))
					Attributes["AvailableInTrial"] = value;
				else
					Attributes.Add("AvailableInTrial", value);
			}
		}

		public Guid SceneryID
		{
			set
			{
				if (Attributes.ContainsKey("SceneryID"))
					Attributes["SceneryID"] = value;
				else
					Attributes.Add("SceneryID", value);
			}
		}

		public Guid AircraftID
		{
			set
			{
				if (Attributes.ContainsKey("AircraftID"))
					Attributes["AircraftID"] = value;
				else
					Attributes.Add("AircraftID", value);
			}
		}

		public MissionType MissionType
        {
			set
			{
				if (Attributes.ContainsKey("MissionType"))
					Attributes["MissionType"] = value;
				else
					Attributes.Add("MissionType", value);
			}
        }

		public Texture2D Icon
		{
			get
			{
				// The texture is loaded on first read and cached. If there is no IconPath or the
				// load throws, icon stays null, and the load is tried again on the next read.
				if (icon == null)
				{
					InfiniteRunwayGame contentProvider = InfiniteRunwayGame.Instance;

					icon = null;

					if (Attributes.ContainsKey("IconPath"))
					{
						try
						{
							icon = contentProvider.Content.Load<Texture2D>(Attributes["IconPath"].ToString());
						}
						catch (Exception e)
						{
							Console.WriteLine("Exception loading mission icon ", this, e.Message);
						}
					}
					else
						icon = null;
				}

				return icon;
			}
		}

		public string IconPath
		{
			set
			{
				if (Attributes.ContainsKey("IconPath"))
					Attributes["IconPath"] = value;
				else
					Attributes.Add("IconPath", value);
			}
		}

		public override void SetStartPosition()
		{
			InfiniteRunwayGame.SetSituation(Situation, true);
		}

		protected void ShowMessage(string message, float timeout)
		{
			ScriptAction a = null;

			InfiniteRunwayGame.GiveTakeoffClearance(false);
		
			// The action variable is captured by the delegate so the delegate can remove its own
			// action once the message is shown.
			a = InfiniteRunwayGame.StartAction<MessageAction>(Compose.Transiting(1, delegate
			{
				// A zero timeout selects the overload without a timeout; any other value, negative
				// ones included, is passed through.
				if (timeout != 0)
				   ShowMessage(message, "", timeout, null);
				else
				   ShowMessage(message, "");

				RemoveAction(a);
			}));
		}

		protected void ResetWeather()
		{
			ScriptAction a = null;

			// All changes run inside the action's delegate, so time, wind and layers change only
			// when the action transitions.
			a = InfiniteRunwayGame.StartAction<WeatherAction>(Compose.Transiting(1, delegate
				{
					InfiniteRunwayCore.Instance.Time = new System.DateTime(2011, 1, 1, 12, 0, 0);
					InfiniteRunwayCore.Instance.Weather.Wind.Speed = 10;
					InfiniteRunwayCore.Instance.Weather.Wind.Heading = 100;

					double[] altitudes = new double[] { 2000, 5000, 10000, 30000, 50000 };

					// Requires at least five weather layers, each with a first keyframe that is a
					// WeatherLayerKeyframe; otherwise the index or the cast throws. Layer 0 starts
					// at ground level and layer i at altitudes[i - 1], so layer 1 starts at 2000
					// and layer 4 at 30000.
					for (int i = 0; i < 5; i++)
					{
						WeatherLayerKeyframe weather = (WeatherLayerKeyframe)InfiniteRunwayCore.Instance.Weather.Layers[i].Keyframes[0];

						if (i == 0)
						{
							weather.Atmosphere.Turbulence = .1f;
							weather.Atmosphere.Temperature = 25;
							weather.Atmosphere.Limitation.LowerAltitude = 0f;
						}
						else
						{
							weather.Atmosphere.Turbulence = 0;
							weather.Atmosphere.Temperature = -25;
							weather.Atmosphere.Limitation.LowerAltitude = altitudes[i - 1];
						}

						weather.Enabled = true;
						weather.Atmosphere.Limitation.UsePart = true;
					}

					InfiniteRunwayCore.Instance.Weather.Reset();
					RemoveAction(a);
				}));
		}
	}
}
