/*
 * Small live map of the players in the current multiplayer session. Every 5 s Update starts an
 * asynchronous fetch of all flights. The result lands in a static field, and the next Update turns
 * it into PlayersOnline entries. Every 0.25 s RefreshData projects each player with a position
 * into map fractions around the centre set by CenterLocation, adding or refreshing one
 * MapAirplaneAnimation per ID. Entries not refreshed for a second are dropped. The animation list,
 * status data and font are static, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Alvatec.Framework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Class that generates a small map containing airplanes transmiting
	/// position to the cloud.
	/// </summary>
	public class LiveMapControl : Grid
	{
		private Texture2D airplaneCircleImage;
		private Texture2D airplaneDotImage;

		/// <summary>
		/// Static, so a second map sees and refreshes the same animations as the first.
		/// </summary>
		private static List<MapAirplaneAnimation> animations;
		private static LiveStatusData liveStatusData;

		/// <summary>
		/// Zero means the font has not been created yet; the first constructor creates it and later
		/// instances reuse it.
		/// </summary>
		private static int atcTextFont;

		private float[] planetShapes;
		private float timeout;
		private float totalTime;
		private Random r;
		private float animTime;
		private int index;
		private StringBuilder infoText;
		private Color heightColor;
		private float mult;
		private float targetOpacity;
		private Color background;
		private Coordinate center;

		/// <summary>
		/// The flights of the chosen session as the server last sent them, taken into the players
		/// on line at the next update; they are asked for every few seconds.
		/// </summary>
		private static FlightEntry[] fetchedFlights;
		/// <summary>
		/// Starts at 0, so the first Update fetches at once.
		/// </summary>
		private float fetchTimeout;

		/// <summary>
		/// The players on line and the messages the map shows.
		/// </summary>
		public static LiveStatusData LiveStatus { get { return liveStatusData; } }

		/// <summary>
		/// The degrees of latitude the map spans, top to bottom.
		/// </summary>
		private const float SpanDegrees = 2;

		/// <summary>
		/// Never below 1, so the divisions by MapWidth in ToMapFast stay defined before the control
		/// is laid out.
		/// </summary>
		private int MapWidth { get { return Math.Max(ActualWidth, 1); } }

		private int MapHeight { get { return Math.Max(ActualHeight, 1); } }

		/// <summary>
		/// The width of one space in the 14 pt LucidaConsole font; the font is monospaced, so every
		/// character advances by this amount.
		/// </summary>
		private float CharWidth { get { return FontHelper.Get(atcTextFont, 14).MeasureString(" ").X; } }

		public LiveMapControl()
		{
			ClipChildren = true;

			infoText = new StringBuilder();
			heightColor = new Color();
			// Evaluates to about 0.353 and is used as the animation size, as the scale of message
			// width, and in the render seed.
			mult = (600 - 20) / 1644f;

			if (animations == null)
			{
				animations = new List<MapAirplaneAnimation>();
			}
			if (liveStatusData == null)
			{
				liveStatusData = new LiveStatusData();
			}
			if (atcTextFont == 0)
			{
				atcTextFont = FontHelper.CreateFont("LucidaConsole", 14);
			}
		}

		private void LoadImages()
		{
			// Without a content cache the images stay null; Render then retries every frame, and
			// DrawAirplane draws a rectangle instead.
			if (PageBase.ContentCache == null)
				return;
			airplaneCircleImage = PageBase.ContentCache.Load<Texture2D>("Textures/atcplane_live");
			airplaneDotImage = PageBase.ContentCache.Load<Texture2D>("Textures/livemap_iris");
		}

		/// <summary>
		/// Adds or moves, and stamps with the current time, one animation per online player that
		/// has a position.
		/// </summary>
		private void RefreshData()
		{
			int index = 0;
			if(animations.Count>0)
			{
				foreach (MapAirplaneAnimation ac in animations)
				{
					index++;
				}
			}
			foreach (var entry in liveStatusData.PlayersOnline)
			{
				var coord = entry.PositionCenter;

				// A player without a position is skipped, so its animation is not restamped and
				// expires after a second.
				if (coord == null)
				{
					continue;
				}

				float x, y;
				// ToMapFast takes longitude first, then latitude.
				ToMapFast((float)coord.Value.Longitude, (float)coord.Value.Latitude, out x, out y);

				// Animations are matched by ID, so players sharing an ID share one animation.
				MapAirplaneAnimation animation = animations.FirstOrDefault(x => x.ID == entry.ID);

				Vector2 position = new Vector2(x, y);

				if (animation == null)
				{
					animation = new MapAirplaneAnimation();
					animation.ID = entry.ID;
					animation.Size = mult;
					animation.Opacity = 0;
					animation.Time = animTime;
					animation.Position = position;
					// The message is reversed if its estimated width would run past the right
					// edge. A 10-character message with CharWidth 8 is about 28 px; at X 0.98 on a
					// 600 px map that gives 588 + 28 > 600, so it is reversed. This check is made
					// only when the animation is created.
					float xm = entry.Message.Length * CharWidth * mult;
					animation.Message = (xm + animation.Position.X * MapWidth > MapWidth) ? new string(entry.Message.Reverse().ToArray()) : entry.Message;
					animations.Add(animation);
				}
				else
				{
					animation.Position = position;
					animation.Time = animTime;
				}
			}

		}

		private async void FetchPlayers()
		{
			try
			{
				// The result only lands in fetchedFlights; Update picks it up on a later frame.
				fetchedFlights = await new ApiCall().GetAllFlights(new FlightsRequest { SessionID = Cloud.Session.MultiplayerSessionID });
			}
			catch (Exception)
			{
				// No server or no answer: the players stay as they were.
			}
		}

		public override void Update(float p)
		{
			fetchTimeout -= p;
			if (fetchTimeout <= 0)
			{
				fetchTimeout = 5;
				FetchPlayers();
			}
			// The shared field is taken once and cleared, so each fetched batch replaces
			// PlayersOnline exactly once.
			FlightEntry[] flights = fetchedFlights;
			if (flights != null)
			{
				fetchedFlights = null;
				liveStatusData.PlayersOnline.Clear();
				// The ID falls back from call sign to display name to flight ID. A position is
				// made only when both latitude and longitude are present.
				liveStatusData.PlayersOnline.AddRange(flights.Select(f => new PlayerOnline
				{
					ID = f.CallSign ?? f.DisplayName ?? f.FlightID,
					Message = f.DisplayName ?? string.Empty,
					PositionCenter = f.Latitude.HasValue && f.Longitude.HasValue ? new Coordinate(f.Latitude.Value, f.Longitude.Value) : (Coordinate?)null,
				}));
			}
			totalTime += p;
			animTime += p;
			timeout -= p;

			base.Update(p);

			background = new Color(0, 0, 0, 100);

			// RefreshData runs every 0.25 s, not every frame.
			if (timeout <= 0)
			{
				timeout = 0.250f;
				RefreshData();
			}
			// Entries no refresh has seen for a second are dropped.
			List<MapAirplaneAnimation> toRemove = animations.Where(x => animTime - x.Time > 1f).ToList();


			foreach (var tr in toRemove.ToList())
			{
				animations.Remove(tr);
			}
			foreach (var an in animations)
			{
				// Only an entry stamped within 0.1 s of now is held at targetOpacity; any other
				// loses p per second of frame time. With refreshes every 0.25 s, an entry fades by
				// about 0.15 between refreshes and is then set back.
				if (!(animTime - 0.1f < an.Time && an.Time < animTime + 0.1f))
				{
					an.Opacity -= p;
				}
				else
				{
					an.Opacity = targetOpacity;
				}
				infoText.Clear();

				heightColor = UIResources.TextForegroundColor2;
			}
		}

		public override void Dispose()
		{
			if (Children.Count > 0)
			{
				base.Dispose();
			}
		}

		public override void Render(RenderingContext context)
		{
			// Images are loaded on the first render, and loading is retried while either one is
			// still null.
			if (airplaneCircleImage == null || airplaneDotImage == null)
			{
				LoadImages();
			}

			// One dialog shows at a time, so nothing is stacked above the map's.
			targetOpacity = 1;

			context.DrawRectangle(Bounds, background);
			// Where the flight started, in the middle.
			DrawAirplane(context, new Vector2(0.5f, 0.5f));


			base.Render(context);

			infoText.Clear();
			index = 0;
			// The seed changes as totalTime grows, so the offsets picked below vary from frame to
			// frame.
			Random chooseWord = new Random((int)Math.Floor(totalTime * mult * (MapWidth - 20)));
			foreach (var an in animations)
			{
				DrawAirplane(context, an.Position);

				int layer2index = 0;
				// The message is cut or padded with spaces to the ID's length: ID "ABC123" with
				// message "Pilot" gives "Pilot ".
				string layer2 = an.ID.Length < an.Message.Length ? an.Message.Substring(0, an.ID.Length) : an.Message + new string(' ',an.ID.Length - an.Message.Length);
				string layer1 = an.ID;
				if (0 < an.Time && an.Time < 0.1f)
				{
					// m is the part of the ID that matches Time's progress through the 0.1 window:
					// a 6-character ID at Time 0.05 gives m = 3.
					int m = (int)(layer1.Length * an.Time / 0.1f);
					int offset = chooseWord.Next(64) + ((int)(totalTime * 8) % 64 + 64) % 64;
					for (int i = 1 + offset; i <= layer1.Length - m + offset && i <= layer1.Length; i++)
					{
						layer1 = layer1.Remove(i - 1, 1);
					}
				}
				else
				{
					if (an.Time > 0.87f && an.Time < 0.97f)
					{
						// layer2index is still 0 here, so nothing is removed and the whole ID
						// stays.
						layer1 = layer1.Remove(0, layer2index);
					}
					else
					{
						// Otherwise layer1 is emptied, and the white pass below draws only spaces.
						layer1 = layer1.Remove(0, layer1.Length);
					}
				}
				// Two glyphs are drawn per ID character at the same spot, 25 px below the anchor:
				// first the message character, then the ID character or a space. index is not
				// reset between animations, so each label is shifted right by the characters of
				// the labels drawn before it.
				for (int i = 0; i < an.ID.Length; i++)
				{
					DrawFont((layer2index + 1 < layer2.Length && layer2[layer2index + 1] != ' ') ? heightColor : UIResources.AccentColor * an.Opacity, atcTextFont, layer2[layer2index], an.Position * MapWidth, new Vector2(index * CharWidth, 25), context);
					
					DrawFont(Color.White * an.Opacity, atcTextFont, layer2index < layer1.Length ? layer1[layer2index] : ' ', an.Position * MapWidth, new Vector2(index * CharWidth, 25), context);
					index++;
					layer2index++;
				}
				
			}
		}

		/// <summary>
		/// Write-only; it has to be set before players are projected, since ToMapFast measures from
		/// it.
		/// </summary>
		public Coordinate CenterLocation 
		{ 
			set
			{
				center = value;
			}
		}


		private void ToMapFast(float longitude, float latitude, out float x, out float y)
		{
			// The map spans 2 degrees of latitude: centre latitude 40 and a player at 40.5 give y
			// = 0.5 - 0.25 = 0.25.
			y = 0.5f - (float)(latitude - center.Latitude) / SpanDegrees;

			// Longitude is shrunk by the cosine of the centre latitude and scaled to the map's
			// aspect. At latitude 60, 1 degree east on a 600 by 300 map gives x = 0.5 + 0.5 / 2 ×
			// 300 / 600 = 0.625.
			x = 0.5f + (float)((longitude - center.Longitude) * Math.Cos(MathHelper.ToRadians((float)center.Latitude))) / SpanDegrees * MapHeight / MapWidth;
		}

		private void DrawFont(Color color, int font, char character, Vector2 position, Vector2 offset, RenderingContext context)
		{
			// Each character is drawn in its own 20 by 20 px box, offset from the control's
			// top-left corner.
			var at = new Point(Bounds.X + (int)(position.X + offset.X), Bounds.Y + (int)(position.Y + offset.Y));
			context.DrawString(font, character.ToString(), new Rectangle(at.X, at.Y, 20, 20), HorizontalAlignment.Left, VerticalAlignment.Top, Trimming.None, true, color);
		}

		private void DrawAirplane(RenderingContext context, Vector2 location)
		{
			// Image width is divided by 128 in integers before scaling. A 256 px image on a 600 px
			// map gives 2 × 1.099, truncated to 2 px. Without an image the size is 12 px.
			int size = airplaneCircleImage == null || airplaneCircleImage.Width <= 1 ? 12 : (int)(airplaneCircleImage.Width / 128 * (3.75f * MapWidth / 2048));
			// The box is centred on the location, with X scaled by the map width and Y by the map
			// height.
			var bounds = new Rectangle(Bounds.X + (int)(location.X * MapWidth) - size / 2, Bounds.Y + (int)(location.Y * MapHeight) - size / 2, size, size);
			if (airplaneCircleImage == null || airplaneCircleImage.Width <= 1)
				context.DrawRectangle(bounds, UIResources.AccentColor2);
			else
				context.Draw(airplaneCircleImage, bounds, Color.White);
		}
	}
}
