/*
 * Describes one scenery: its identity, names, geographic bounds, files, trial, free and download
 * flags, default texture, default airport and description. It is read and written with
 * protobuf-net by the tag numbers 1 to 11. ExtendedBounds has no tag, so it is not stored.
 */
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
	/// Only members marked ProtoMember are written, so a new stored member needs a tag not yet
	/// used.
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
		private Guid id;
		private RectangleD bounds;

		/// <summary>
		/// The part of the bounds that the scenery draws; not stored.
		/// </summary>
		public RectangleD ExtendedBounds { get; set; } = RectangleD.Empty;

		/// <summary>
		/// The tag numbers, not the names, identify fields in stored data. Changing or reusing a
		/// tag makes existing data read into the wrong member.
		/// </summary>
		[ProtoMember (1)]
		public Guid ID {
			get { return this.id; }
			set {
				this.id = value;
			}
		}

		[ProtoMember (2)]
		public string Name {
			get { return this.name; }
			set {
				this.name = value;
			}
		}

		[ProtoMember (3)]
		public RectangleD Bounds {
			get { return this.bounds; }
			set {
				this.bounds = value;
			}
		}

		[ProtoMember (4)]
		public string[] SceneryFiles {
			get { return this.sceneryFiles; }
			set {
				this.sceneryFiles = value;
			}
		}

		[ProtoMember (5)]
		public bool AvailableInTrial {
			get { return this.availableInTrial; }
			set {
				this.availableInTrial = value;
			}
		}

		[ProtoMember (6)]
		public string FullName {
			get { return this.fullName; }
			set {
				this.fullName = value;
			}
		}

		[ProtoMember (7)]
		public bool FreeIAP {
			get { return this.freeIAP; }
			set {
				this.freeIAP = value;
			}
		}

		[ProtoMember (8)]
		public string DefaultTexture {
			get { return this.defaultTexture; }
			set {
				this.defaultTexture = value;
			}
		}

		[ProtoMember (9)]
		public bool Downloadable {
			get { return this.downloadable; }
			set {
				this.downloadable = value;
			}
		}

		[ProtoMember (10)]
		public string DefaultAirport {
			get { return this.defaultAirport; }
			set {
				this.defaultAirport = value;
			}
		}

		[ProtoMember (11)]
		public string Description {
			get { return this.description; }
			set {
				this.description = value;
			}
		}
	}
}
