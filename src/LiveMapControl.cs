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
		/// The animation list and live data are static, so every map instance shares them and they
		/// survive closing the dialog.
		/// </summary>
		private static List<MapAirplaneAnimation> animations;
		private static LiveStatusData liveStatusData;

		/// <summary>
		/// Zero means the font has not been fetched yet. It is loaded once for all instances.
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
		public LiveMapControl()
		{
			ClipChildren = true;

			infoText = new StringBuilder();
			heightColor = new Color();
			// Scale from a 1644-unit design width to the current inspector width minus its 20 px
			// margin.
			mult = (DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector] - 20) / 1644f;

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
				atcTextFont = Main.API.Gui.GetFont("LucidaConsole");
			}
		}

		/// <summary>
		/// Textures are loaded lazily on the first Render, not in the constructor.
		/// </summary>
		private void LoadImages()
		{
			airplaneCircleImage = ContentManager.GetTexture("atcplane_live.png");
			airplaneDotImage = ContentManager.GetTexture("livemap_iris.png");
		}

		/// <summary>
		/// Stamps every known aircraft with the current time. It then adds or moves one animation
		/// per online player that has a position.
		/// </summary>
		private void RefreshData()
		{
			int index = 0;
			if(animations.Count>0)
			{
				foreach (MapAirplaneAnimation ac in animations)
				{
					ac.Time = animTime;
					index++;
				}
			}
			foreach (var entry in liveStatusData.PlayersOnline)
			{
				var coord = entry.PositionCenter;

				// Players with no position are skipped and are not stamped, so their entries fade
				// out.
				if (coord == null)
				{
					continue;
				}

				var polar = coord.ToPolar();
				var cart = polar.ToFlight().ToCartesian();
				
				var normal = cart.ToExtendedMath().Normalize();

				// Aircraft are matched by ID, so each ID keeps one animation across refreshes.
				MapAirplaneAnimation animation = animations.FirstOrDefault(x => x.ID == entry.ID);

				Vector2 position = new Vector2((float)normal.Y, (float)normal.Z);

				if (animation == null)
				{
					animation = new MapAirplaneAnimation();
					animation.ID = entry.ID;
					animation.Size = mult;
					animation.Opacity = 0;
					animation.Time = animTime;
					animation.Position = position;
					float xm = entry.Message.Length * TextRendererManager.Instance.CalculateWidth(atcTextFont, ' ') * mult;
					// If the message would run past the map's right edge at this x, it is stored
					// reversed.
					animation.Message = (xm + animation.Position.X * DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector] > DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector]) ? new string(entry.Message.Reverse().ToArray()) : entry.Message;
					animations.Add(animation);
				}
				else
				{
					animation.Position = position;
					animation.Time = animTime;
				}
			}

		}

		public override void Update(float p)
		{
			totalTime += p;
			animTime += p;
			timeout -= p;

			base.Update(p);

			Color = new Color(0, 0, 0, 100);

			if (timeout <= 0)
			{
				// Online data is re-read every 0.25 s, not every frame.
				timeout = 0.250f;
				RefreshData();
			}
			// Entries whose stamp has passed 1 are dropped.
			List<MapAirplaneAnimation> toRemove = animations.Where(x => x.Time > 1f).ToList();


			foreach (var tr in toRemove.ToList())
			{
				animations.Remove(tr);
			}
			foreach (var an in animations)
			{
				// Entries stamped within 0.1 of the current clock snap to full target opacity.
				// Others lose opacity at 1 per second.
				if (!(animTime - 0.1f < an.Time && an.Time < animTime + 0.1f))
				{
					an.Opacity -= p;
				}
				else
				{
					an.Opacity = targetOpacity;
				}
				infoText.Clear();

				double dist = Math.Atan(Math.Sqrt(Math.Pow(DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector] / 2 - ((an.Position.X + 4.5f)) * DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector], 2) + Math.Pow(DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector] / 2 - ((an.Position.Y + 8f) * DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector]), 2))) * 10.5f / 4.9f;
				double distn = dist / (DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector] * 0.701);
				float planetUp = planetShapes.GetAxis((float)((1.0f - (Math.Min(1, distn / (DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector]*0.701))) + Math.Acos(an.Position.Y / (DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Down])))));
				heightColor = (dist / DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector] > planetUp) ? Colors.ALVATECAtcColor2 : Colors.ALVATECAtcColor2;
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
			if (airplaneCircleImage == null || airplaneDotImage == null)
			{
				LoadImages();
			}

			// The map is dimmed to 0.01 while another layer is stacked above the dialog.
			if (UpperLayer.Instance.Count <= 1)
			{
				targetOpacity = 1 - Opacity;
			}
			else
			{
				targetOpacity = 0.01f;
			}

			context.DrawFilledRectangle(Color, Y, X, X2 - X, Y2 - Y);


			base.Render(context);

			infoText.Clear();
			index = 0;
			// The seed comes from elapsed time, so the letter scramble changes as time passes.
			Random chooseWord = new Random(MathHelper.RealFloor(totalTime * mult * (DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector] - 20)));
			foreach (var an in animations)
			{
				DrawAirplane(context, an.Position);

				int layer2index = 0;
				// The message is cut or space-padded to the ID's length. For ID "AB12" and message
				// "Hi" it becomes "Hi  ".
				string layer2 = an.ID.Length < an.Message.Length ? an.Message.Substring(0, an.ID.Length) : an.Message + new string(' ',an.ID.Length - an.Message.Length);
				string layer1 = an.ID;
				// For the first 0.1 of an entry's time, characters of the ID are removed in
				// proportion to the elapsed fraction.
				if (0 < an.Time && an.Time < 0.1f)
				{
					int m = (int)(layer1.Length * an.Time / 0.1f);
					int offset = chooseWord.Next(64) + MathHelper.SafeMod((int)(totalTime * 8),64);
					for (int i = 1 + offset; i <= (int)(layer1.Length) - m + offset; i++)
					{
						layer1 = layer1.Remove(i - 1, 1);
					}
				}
				else
				{
					if (an.Time > 0.87f && an.Time < 0.97f)
					{
						layer1 = layer1.Remove(0, layer2index);
					}
					else
					{
						layer1 = layer1.Remove(0, layer1.Length);
					}
				}
				for (int i = 0; i < an.ID.Length; i++)
				{
					DrawFont((layer2index + 1 < layer2.Length && an.Message[layer2index + 1] != ' ') ? heightColor : Colors.ALVATECBlue * an.Opacity, atcTextFont, mult * layer2[layer2index], an.Position * DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector], new Vector2(index * TextRendererManager.Instance.CalculateWidth(atcTextFont, ' '), 25), -index % 2, context);
					
					DrawFont(Colors.ALVATECWhite * an.Opacity, atcTextFont, mult * layer1[layer2index], an.Position * DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector], new Vector2(index * TextRendererManager.Instance.CalculateWidth(atcTextFont, ' '), 25), -index % 2, context);
					index++;
					layer2index++;
				}
				
			}
		}

		public Coordinate CenterLocation 
		{ 
			set
			{
				var center = value.ToPolar();

				
			}
		}


		/// <summary>
		/// Projects a longitude and latitude to map x and y from the Cartesian Y and Z components.
		/// </summary>
		private void ToMapFast(float longitude, float latitude, out float x, out float y)
		{
			var polar = new Coordinate(longitude, latitude).ToPolar();
			var cart = polar.ToFlight().ToCartesian();

			y = cart.Z;

			x = cart.Y;
		}

		private void DrawAirplane(RenderingContext context, Vector2 location)
		{
			// The icon is drawn at 3.75/2048 of the inspector width per 128 texture pixels.
			context.DrawTexture(airplaneCircleImage, location.X * DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector], location.Y * DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector], airplaneCircleImage.Width / 128 * (3.75f * DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector] / 2048), airplaneCircleImage.Height / 128 * (3.75f * DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector] / 2048), 1);
		}

		/// <summary>
		/// Fills planetShapes with one height per pixel column, built from the noise rows.
		/// </summary>
		private void calcShapes()
		{
			double[,] planetHeights = new double[12, 2] { {0.76039494687414167, 22} , {0.99246620623145022, 29} , {0.95586859122559651, 5}, {0.82113449426267345, 14}, { 0.8616881067362264, 11}, { 0.98357958589702404, 17}, {0.88961121425510395, 24}, {0.81510509945260209, 8}, {0.89022596299859852, 15}, {0.94991729095641855, 20}, {0.74565162655949002,5}, {0.77381939398941526, 27} };
			RangeD xBounds = new RangeD(0, 2 * Math.PI);
			RangeD yBounds = new RangeD(0, 1);
			int width = DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector];
			int xSlices = 491;
			int ySlices = 65;
			planetShapes = new float[width];
			float[,] temp = new float[xSlices, ySlices];
			NoiseGenerator.GenerateNoise(temp, xBounds, yBounds, GeometryHelper.GetCircularPath(0, 0, 0.5f, 0.5f), 0, NoiseType.RidgedMulti, 0.5f, 0.0f, 0.3f, 0.010f, 12, planetHeights, null);

			float[] rows = new float[xSlices];
			for (int index2 = 0; index2 < ySlices; index2++)
			{
				for (int index1 = 0; index1 < xSlices; ++index1)
				{
					rows[index1] = temp[index1, index2];
				}
				// Uses integer division, so width / xSlices drops the remainder before it is
				// scaled.
				Vector2[] vector2Array = new PathBuilder(new Rectangle(0, 0, width, 1)).AddValueAxis((int)((width / xSlices * 2 - 2) / 2 + 1), rows).CreateVector2("X", "Y");
				foreach (Vector2 vector2 in vector2Array)
				{
					if (planetShapes[(int)vector2.X] == 0 || planetShapes[(int)vector2.X] < vector2.Y / 400 + 0.05f)
						planetShapes[(int)vector2.X] = vector2.Y / 300 + ((float)Math.Pow(1.1724273333128913f - index2 / ySlices,5)/4+0.7991880692232486f) * 5f * DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector];
				}
			}
		}
	}
}
