using System;
using Microsoft.Xna.Framework.Content;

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
	}
}
