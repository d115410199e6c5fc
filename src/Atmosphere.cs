namespace Alvatec.InfiniteRunway
{
    using Alvatec.InfiniteRunway.Core;
    using LibNoise.Xna.Generator;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Layered atmosphere model. It provides temperature, pressure, density, wind, gusts,
    /// turbulence and sun state.
    /// </summary>
    public class Atmosphere : IAtmosphere
    {
        /// <summary>
        /// Reference densities and sound speed are taken at sea level; the relative values scale
        /// from these.
        /// </summary>
        public const float SeaLevelAirDensity = 1.225004f;
        public const float SeaLevelSpeedOfSound = 343.2f;
        private float pressure;
        private float relativeHumidity;
        private float temperature;
        private float speedOfSound;
        private float currentTemperature;
        private float airDensity;
        private float relativeAirDensity;
        private float actualPressure;
        private float actualVaporPressure;
        private float densityAltitudeMeter;
        private float densityAltitudeFeet;
        private float horsePower;
        private float dewPoint;
        private float windDirection;
        private float visibility;
        /// <summary>
        /// Perlin noise source that drives turbulence over time and position.
        /// </summary>
        private Perlin turbulencePerlin;
        /// <summary>
        /// Phase offset into the gust noise, advanced over time.
        /// </summary>
        private float gustOffset;
        /// <summary>
        /// Layer base altitudes matched by index to the tables below.
        /// </summary>
        private static float[] altitudes;
        /// <summary>
        /// Base temperature per layer (31 entries). The gradient table has one fewer entry, so
        /// index i pairs base i with gradient i.
        /// </summary>
        private static float[] temperatures = new float[] { 
            288.15f, 216.65f, 216.65f, 228.65f, 270.65f, 270.65f, 214.65f, 186.94999f, 186.94999f, 210.02f, 257.00002f, 257.00002f, 349.02002f, 356.62f, 356.62f, 300.43f, 
            210.02f, 180.64999f, 210.65f, 260.65f, 260.65f, 240.02f, 195.08f, 175.08f, 175.08f, 201.01999f, 267.02f, 267.02f, 263.78f, 262.52f, 234.52f
         };
        /// <summary>
        /// Temperature change per unit altitude inside each layer. A zero marks a layer with
        /// constant temperature.
        /// </summary>
        private static float[] tempGrads = new float[] { -0.0065f, 0f, 0.001f, 0.0028f, 0f, -0.0028f, -0.002f, 0f, 0.0007f, 0.0035f, 0f, -0.0045f, 0f, 0.0106f, 0.003f, 
            -0.0065f, -0.002f, 0f, 0.005f, 0f, -0.0028f, -0.0028f, 0f, 0.002f, 0.0065f, 0f, -0.0045f, 0f, -0.0029f, -0.00496f };
        private float windSpeed;
        private float gustSpeed;
        private float turbulenceFactor;
        private Color sunColor;
        private Color moonColor;
        private Color atmosphereColor;
        private double sunZenithAngle;
        private double sunAzimuth;

        public float Pressure { set{} }
        public float RelativeHumidity { set{} }
        public float GroundLevelTemperature { set{} }
        public float SpeedOfSound { set{} }
        public float CurrentTemperature { get; }
        public float AirDensity { set{} }
        /// <summary>
        /// Same density converted to slugs per cubic foot for imperial calculations.
        /// </summary>
        public float AirDensitySlugsPerCubicFt { get; }
        public float RelativeAirDensity { set{} }
        public float ActualPressure { set{} }
        public float ActualVaporPressure { set{} }
        public float DensityAltitudeMeter { set{} }
        public float DensityAltitudeFeet { set{} }
        public float HorsePower { set{} }
        public float DewPoint { set{} }
        public float WindDirection { set{} }
        public float WindSpeed { set{} }
        public float GustSpeed { set{} }
        public float TurbulenceFactor { set{} }
        public Vector3 Wind { set{} }
        public float Visibility { set{} }

        /// <summary>
        /// Sets the reference temperature so that the given altitude reads the given temperature.
        /// </summary>
        public void SetTemperature(float temperature, float altitude)
        {
        }

        public Vector3 SunDirection { set{} }
        public Color SunColor { set{} }
        public Color MoonColor { set{} }
        public Color AtmosphereColor { set{} }
        /// <summary>
        /// Derived from the sun zenith angle.
        /// </summary>
        public bool IsNight { get; }
        public double SunZenithAngle { set{} }
        public double SunAzimuth { set{} }

        public void Update(float dt)
        {
        }

        /// <summary>
        /// Uses the current wind, gust and turbulence settings.
        /// </summary>
        public void GetWind(ref Vector3 position, ref Vector3 outVector)
        {
        }

        /// <summary>
        /// Explicit form, for sampling with other wind values than the current ones.
        /// </summary>
        public void GetWind(ref Vector3 position, ref Vector3 outVector, float windSpeed, float gustSpeed, float turbulenceFactor)
        {
        }

        private void UpdateWind(float dt)
        {
        }

        private void UpdatePressure(float dt)
        {
        }

        internal void Render()
        {
        }

        /// <summary>
        /// Draws a camera-facing sprite at a world position.
        /// </summary>
        public void DrawBillboard(Vector3 position)
        {
        }
    }
}
