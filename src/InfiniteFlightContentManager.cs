using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
	public class InfiniteFlightContentManager: ContentManager
	{
		public InfiniteFlightContentManager (IServiceProvider serviceProvider)
			: base (serviceProvider)
		{
		}

		/// <summary>
		/// Only stored here; this class itself never consults the flag.
		/// </summary>
		public bool UseIsolatedStorage { set; get; }

		/// <summary>
		/// Where the shaders lie under the content root.
		/// </summary>
		public const string ShaderPath = "Shaders/";

		/// <summary>
		/// Set to clear what the renderer draws into before each drawing, to see it alone.
		/// </summary>
		public static bool EnableRenderDebugDraw;

		Texture2D placeholder;

		/// <summary>
		/// Art that is not there is drawn as a plain placeholder: a picture asked for and not
		/// found comes back as one dark pixel, stretched where it is drawn.
		/// </summary>
		public override T Load<T> (string assetName)
		{
			try
			{
				return base.Load<T> (assetName);
			}
			catch (ContentLoadException) when (typeof (T) == typeof (Texture2D))
			{
				if (placeholder == null)
				{
					var graphics = (IGraphicsDeviceService)ServiceProvider.GetService (typeof (IGraphicsDeviceService));
					placeholder = new Texture2D (graphics.GraphicsDevice, 1, 1);
					placeholder.SetData (new[] { new Color (46, 56, 70) });
				}
				return (T)(object)placeholder;
			}
		}
	}
}
