/*
 * Models one light on the user's aircraft. Update, given elapsed seconds, advances a running clock
 * and sets Intensity. Intensity is zero while the light's electrical component is off and
 * generalScale for steady types. For the five flashing types it is generalScale times
 * flashingLightScale times the type's table value at the current point of its repeating period.
 * UpdatePosition moves a light built with a model bone to that bone's translation.
 */
using System;
using Microsoft.Xna.Framework;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
    public class AircraftLight
    {
		public const float MaxLightRange = 40000f;

		/// <summary>
		/// Seconds accumulated by Update, including while unpowered, so a flashing light keeps its
		/// phase through a power loss.
		/// </summary>
		protected float time;
		private IElectricalSubSystemComponent electricalComponent;
		private AircraftLightingType type;
		private TableInterpolator distanceInterpolator;
		private TableInterpolator fovInterpolator;
		private TableInterpolator atmosphereColorInterpolator;
		protected TableInterpolator beaconInterpolator;
		protected TableInterpolator fastBeaconInterpolator;
		protected TableInterpolator strobeInterpolator;
		private Microsoft.Xna.Framework.Graphics.ModelBone modelBone;
		private IUserAircraft aircraft;
		private TableInterpolator ledStrobeInterpolator;
		private TableInterpolator ledBeaconInterpolator;
		private bool directional;
		private Color color;
		private float scale;
		private float ambientLightScale;
		private float flashingLightScale;
		private float generalScale;
		private bool projectsOnGround;
		private float visibilityRange;
		private string name;

		public bool Directional {
			get { return directional; }
			set { directional = value; }
		}

		public AircraftLightingType Type {
			get { return type; }
			set { type = value; }
		}

		public Color Color {
			get { return color; }
			set { color = value; }
		}

		public float Scale {
			get { return scale; }
			set { scale = value; }
		}

		public float AmbientLightScale {
			get { return ambientLightScale; }
			set { ambientLightScale = value; }
		}

		public float FlashingLightScale {
			get { return flashingLightScale; }
			set { flashingLightScale = value; }
		}

		public float GeneralScale {
			get { return generalScale; }
			set { generalScale = value; }
		}

		/// <summary>
		/// The defaults are white, all four scales at 1 and a visibility range of MaxLightRange.
		/// </summary>
		public AircraftLight (IUserAircraft aircraft, AircraftLightingType type, Vector3 position, IElectricalSubSystemComponent electricalComponent)
		{
			this.aircraft = aircraft;
			this.type = type;
			this.position = position;
			this.electricalComponent = electricalComponent;
			color = Color.White;
			scale = ambientLightScale = flashingLightScale = generalScale = 1;
			visibilityRange = MaxLightRange;
			// Intensity over one flash period (seconds): a beacon's slow pulse, a strobe's double
			// flash, and their sharper LED kinds.
			beaconInterpolator = new TableInterpolator (new float[] { 0, 0.15f, 0.3f, 0.45f, 1.2f }, new float[] { 0, 1, 1, 0, 0 });
			fastBeaconInterpolator = new TableInterpolator (new float[] { 0, 0.1f, 0.2f, 0.3f, 0.6f }, new float[] { 0, 1, 1, 0, 0 });
			// Two flashes per 1.2 s period: at full brightness from 0.03 to 0.08 s and again from
			// 0.23 to 0.28 s.
			strobeInterpolator = new TableInterpolator (new float[] { 0, 0.03f, 0.08f, 0.11f, 0.2f, 0.23f, 0.28f, 0.31f, 1.2f }, new float[] { 0, 1, 1, 0, 0, 1, 1, 0, 0 });
			ledStrobeInterpolator = new TableInterpolator (new float[] { 0, 0.01f, 0.06f, 0.07f, 1.2f }, new float[] { 0, 1, 1, 0, 0 });
			ledBeaconInterpolator = new TableInterpolator (new float[] { 0, 0.01f, 0.2f, 0.21f, 1f }, new float[] { 0, 1, 1, 0, 0 });
		}

		/// <summary>
		/// Position stays at zero until UpdatePosition is given the bone transforms.
		/// </summary>
		public AircraftLight (IUserAircraft aircraft, AircraftLightingType type, IElectricalSubSystemComponent electricalComponent, Microsoft.Xna.Framework.Graphics.ModelBone modelBone)
			: this (aircraft, type, Vector3.Zero, electricalComponent)
		{
			this.modelBone = modelBone;
		}

		private Vector3 position;

		/// <summary>
		/// Where the light sits on the aircraft, in the aircraft's axes.
		/// </summary>
		public Vector3 Position { get { return position; } }

		/// <summary>
		/// How brightly the light shines now, 0 when it is dark.
		/// </summary>
		public float Intensity { get; private set; }

		/// <summary>
		/// Dark without power; steady, or flashing by its table, with power.
		/// </summary>
		internal void Update (float dt)
		{
			time += dt;
			if (!electricalComponent.IsOn) {
				Intensity = 0;
				return;
			}
			// Any type not listed gets no table, so it burns steadily.
			var table = type == AircraftLightingType.Beacon ? beaconInterpolator : type == AircraftLightingType.FastBeacon ? fastBeaconInterpolator
				: type == AircraftLightingType.Strobe ? strobeInterpolator : type == AircraftLightingType.LedStrobe ? ledStrobeInterpolator
				: type == AircraftLightingType.LedBeacon ? ledBeaconInterpolator : null;
			// The last X entry is the period length: 1.2 s for the beacon, strobe and LED strobe,
			// 0.6 s for the fast beacon and 1 s for the LED beacon. For example, a beacon at time
			// 2.5 s samples its table at 2.5 % 1.2 = 0.1 s, between the 0 and 1 entries.
			Intensity = generalScale * (table == null ? 1 : flashingLightScale * table.GetY (time % table.X[table.X.Length - 1]));
		}

		public bool ProjectsOnGround {
			get { return projectsOnGround; }
			set { projectsOnGround = value; }
		}

		internal void UpdatePosition (Matrix[] transforms)
		{
			// The array is indexed by the bone's Index, so it must hold one transform per bone of
			// the bone's model. A light without a bone keeps its constructor position.
			if (modelBone != null)
				position = transforms[modelBone.Index].Translation;
		}

		public float VisibilityRange {
			get { return visibilityRange; }
			set { visibilityRange = value; }
		}

		public string Name {
			get { return name; }
			set { name = value; }
		}
	}
}
