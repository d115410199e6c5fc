using System;
using ProtoBuf;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Describes a scenery package; ProtoMember numbers are the stored field tags and must not be
	/// reused or renumbered.
	/// </summary>
	[ProtoContract]
	public class SceneryDefinition
	{
		private string name;
		private string[] sceneryFiles;
		private bool availableInTrial;
		private string fullName;
		private bool freeIAP;
		private string defaultTexture;
		private bool downloadable;
		private string defaultAirport;
		private string description;

		[ProtoMember (1)]
		public Guid ID {
			set {
			}
		}

		[ProtoMember (2)]
		public string Name {
			set {
			}
		}

		[ProtoMember (3)]
		public RectangleD Bounds {
			set {
			}
		}

		/// <summary>
		/// Tile files that make up this package.
		/// </summary>
		[ProtoMember (4)]
		public string[] SceneryFiles {
			set {
			}
		}

		[ProtoMember (5)]
		public bool AvailableInTrial {
			set {
			}
		}

		[ProtoMember (6)]
		public string FullName {
			set {
			}
		}

		/// <summary>
		/// Product that costs nothing but still goes through the in-app purchase flow.
		/// </summary>
		[ProtoMember (7)]
		public bool FreeIAP {
			set {
			}
		}

		[ProtoMember (8)]
		public string DefaultTexture {
			set {
			}
		}

		/// <summary>
		/// Set when the package must be downloaded before use.
		/// </summary>
		[ProtoMember (9)]
		public bool Downloadable {
			set {
			}
		}

		[ProtoMember (10)]
		public string DefaultAirport {
			set {
			}
		}

		[ProtoMember (11)]
		public string Description {
			set {
			}
		}
	}
}
