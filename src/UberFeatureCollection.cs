/*
 * Holds a BitVector32 key beside static BitVector32.Section fields, one per feature from fog to
 * occlusion, plus two lighting flags.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Alvatec.Framework;
using System.Collections.Specialized;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Represents a grouping of features, allowing for their stacking into a BitVector32.
	/// </summary>
	public struct UberFeatureCollection
	{
		#region Static Features
		private static readonly BitVector32.Section fog;
		private static readonly BitVector32.Section dirDiff;
		private static readonly BitVector32.Section dirSpec;
		private static readonly BitVector32.Section ambDiff;
		private static readonly BitVector32.Section ambSpec;
		private static readonly BitVector32.Section albedo;
		private static readonly BitVector32.Section emissive;
		private static readonly BitVector32.Section normal;
		private static readonly BitVector32.Section metal;
		private static readonly BitVector32.Section gloss;
		private static readonly BitVector32.Section occlusion;
		#endregion

		#region Private Fields
		/// <summary>
		/// As a field of a struct, the key is copied with the collection on assignment, so changing
		/// a copy leaves the original unchanged.
		/// </summary>
		private BitVector32 key;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// The private setters let only the struct's own code change VertexLighting and
		/// PixelLighting.
		/// </summary>
		public bool VertexLighting
		{
			get;
			private set;
		}

		public bool PixelLighting
		{
			get;
			private set;
		}
		#endregion
	}
}
