using System;
using Microsoft.Xna.Framework;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// One exterior aircraft light, powered through an electrical component and placed by a
    /// position or a model bone.
    /// </summary>
    public class AircraftLight
    {
		/// <summary>
		/// Upper bound for visibilityRange, in world units.
		/// </summary>
		public const float MaxLightRange = 40000f;

		protected float time;
		private IElectricalSubSystemComponent electricalComponent;
		private AircraftLightingType type;
		private TableInterpolator distanceInterpolator;
		private TableInterpolator fovInterpolator;
		private TableInterpolator atmosphereColorInterpolator;
		/// <summary>
		/// Beacon, fast beacon and strobe tables give the flash intensity over time.
		/// </summary>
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
			set {
			}
		}

		public AircraftLightingType Type {
			set {
			}
		}

		public Color Color {
			set {
			}
		}

		public float Scale {
			set {
			}
		}

		public float AmbientLightScale {
			set {
			}
		}

		public float FlashingLightScale {
			set {
			}
		}

		public float GeneralScale {
			set {
			}
		}

		/// <summary>
		/// Uses a fixed position; the other constructor follows a model bone.
		/// </summary>
		public AircraftLight (IUserAircraft aircraft, AircraftLightingType type, Vector3 position, IElectricalSubSystemComponent electricalComponent)
		{
		}

		public AircraftLight (IUserAircraft aircraft, AircraftLightingType type, IElectricalSubSystemComponent electricalComponent, Microsoft.Xna.Framework.Graphics.ModelBone modelBone)
		{
		}

		internal void Update (float dt)
		{
		}

		public bool ProjectsOnGround {
			set {
			}
		}

		/// <summary>
		/// Takes the model's bone transforms so a bone-attached light moves with the model.
		/// </summary>
		internal void UpdatePosition (Matrix[] transforms)
		{
		}

		public float VisibilityRange {
			set {
			}
		}

		public string Name {
			set {
			}
		}
	}
}
