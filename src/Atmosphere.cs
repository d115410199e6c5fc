/*
 * Models the air at one altitude from the standard atmosphere's layer tables. UpdatePressure reads
 * the temperature and pressure at Altitude and shifts the temperature by the gap between the
 * ground level reference and 288.15 K. From these it derives density, speed of sound, piston power
 * share, density altitude, vapour pressure and dew point. Update advances a noise clock and then
 * recomputes, so its values describe whatever Altitude holds when it runs; the constructor and
 * SetTemperature recompute at once. GetWind adds gusts that change with time and turbulence that
 * changes with position, both drawn from one seeded Perlin noise.
 */
namespace Alvatec.InfiniteRunway
{
    using Alvatec.InfiniteRunway.Core;
    using LibNoise.Xna.Generator;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class Atmosphere : IAtmosphere
    {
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
        private Perlin turbulencePerlin;
        /// <summary>
        /// Noise clock: UpdateWind adds 0.2 per second, GetWind samples the gust at it, and it
        /// shifts the turbulence field along Z.
        /// </summary>
        private float gustOffset;
        /// <summary>
        /// Layer base altitudes matched by index to the tables below. Only the first eight layers, up
        /// to 84.852 km, are the standard atmosphere's; the model uses those.
        /// </summary>
        private static float[] altitudes = new float[] { 0f, 11000f, 20000f, 32000f, 47000f, 51000f, 71000f, 84852f };
        /// <summary>
        /// Base temperature (K) of the layer that Layer returns, read with tempGrads at the same
        /// index; e.g. 5000 m is in layer 0, giving 288.15 - 0.0065 × 5000 = 255.65 K.
        /// </summary>
        private static float[] temperatures = new float[] { 
            288.15f, 216.65f, 216.65f, 228.65f, 270.65f, 270.65f, 214.65f, 186.94999f, 186.94999f, 210.02f, 257.00002f, 257.00002f, 349.02002f, 356.62f, 356.62f, 300.43f, 
            210.02f, 180.64999f, 210.65f, 260.65f, 260.65f, 240.02f, 195.08f, 175.08f, 175.08f, 201.01999f, 267.02f, 267.02f, 263.78f, 262.52f, 234.52f
         };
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

        /// <summary>
        /// The setters on this and the other derived values below hold only until the next
        /// UpdatePressure overwrites them; Update and SetTemperature both call it.
        /// </summary>
        public float Pressure { get { return pressure; } set { pressure = value; } }
        public float RelativeHumidity { get { return relativeHumidity; } set { relativeHumidity = value; } }
        /// <summary>
        /// Kelvin at sea level, not at the ground: the standard profile is shifted by this value's
        /// gap from 288.15 K, and a new value reaches the derived values at the next Update.
        /// </summary>
        public float GroundLevelTemperature { get { return temperature; } set { temperature = value; } }
        public float SpeedOfSound { get { return speedOfSound; } set { speedOfSound = value; } }
        public float CurrentTemperature { get { return currentTemperature; } }
        public float AirDensity { get { return airDensity; } set { airDensity = value; } }
        public float AirDensitySlugsPerCubicFt { get { return airDensity * 0.00194032f; } }
        public float RelativeAirDensity { get { return relativeAirDensity; } set { relativeAirDensity = value; } }
        public float ActualPressure { get { return actualPressure; } set { actualPressure = value; } }
        public float ActualVaporPressure { get { return actualVaporPressure; } set { actualVaporPressure = value; } }
        public float DensityAltitudeMeter { get { return densityAltitudeMeter; } set { densityAltitudeMeter = value; } }
        public float DensityAltitudeFeet { get { return densityAltitudeFeet; } set { densityAltitudeFeet = value; } }
        public float HorsePower { get { return horsePower; } set { horsePower = value; } }
        public float DewPoint { get { return dewPoint; } set { dewPoint = value; } }
        public float WindDirection { get { return windDirection; } set { windDirection = value; } }
        public float WindSpeed { get { return windSpeed; } set { windSpeed = value; } }
        public float GustSpeed { get { return gustSpeed; } set { gustSpeed = value; } }
        public float TurbulenceFactor { get { return turbulenceFactor; } set { turbulenceFactor = value; } }
        /// <summary>
        /// The steady wind as a vector: WindSpeed blowing from WindDirection (degrees from north,
        /// which is -Z; east is +X).
        /// </summary>
        public Vector3 Wind
        {
            get
            {
                // Adding 180 turns the direction the wind comes from into the direction the air
                // moves; e.g. wind from 270 gives 90, so sin 1 and cos 0 yield (1, 0, 0) ×
                // windSpeed, blowing east.
                var toward = MathHelper.ToRadians(windDirection + 180);
                return new Vector3((float)System.Math.Sin(toward), 0, -(float)System.Math.Cos(toward)) * windSpeed;
            }
        }
        public float Visibility { get { return visibility; } set { visibility = value; } }

        /// <summary>
        /// Sets the reference temperature so that the given altitude (m) reads the given
        /// temperature (°C).
        /// </summary>
        public void SetTemperature(float temperature, float altitude)
        {
            // Converts the Celsius reading to kelvin, takes away the standard temperature at that
            // altitude to leave the day's offset, and applies that offset at sea level; e.g. 20 °C
            // at 1000 m gives 288.15 + 293.15 - 281.65 = 299.65 K, so at 1000 m CurrentTemperature
            // comes back to 293.15 K.
            this.temperature = 288.15f + temperature + 273.15f - StandardTemperature(altitude);
            UpdatePressure(0);
        }

        public Atmosphere()
        {
            temperature = 288.15f;
            relativeHumidity = 0.5f;
            visibility = 50000;
            turbulencePerlin = new Perlin { Seed = 7 };
            UpdatePressure(0);
        }

        /// <summary>
        /// The height (m) the temperature, pressure and density are read at.
        /// </summary>
        public float Altitude { get; set; }

        private const float GasConstant = 287.05f;
        private const float StandardGravity = 9.80665f;

        private static int Layer(float altitude)
        {
            // Steps up while the next layer's base is at or below the altitude, so a layer owns
            // its base: 11000 m and 15000 m return 1, a negative altitude returns 0, and anything
            // above 84852 m stays in layer 7.
            int i = 0;
            while (i < altitudes.Length - 1 && altitude >= altitudes[i + 1]) i++;
            return i;
        }

        private static float StandardTemperature(float altitude)
        {
            int i = Layer(altitude);
            return temperatures[i] + tempGrads[i] * (altitude - altitudes[i]);
        }

        /// <summary>
        /// The standard pressure (Pa) at an altitude, layer by layer up from sea level.
        /// </summary>
        private static float StandardPressure(float altitude)
        {
            // Starts at standard sea level pressure (Pa) and multiplies in each layer's pressure
            // ratio: whole layers below the top one, and only the climbed part of the top one. A
            // double keeps rounding from building up across layers.
            double p = 101325;
            int top = Layer(altitude);
            for (int i = 0; i <= top; i++)
            {
                float height = (i == top ? altitude : altitudes[i + 1]) - altitudes[i];
                float baseTemperature = temperatures[i], gradient = tempGrads[i];
                // Isothermal layers fall off exponentially; the others follow
                // (T/Tbase)^(-g/(L·R)). E.g. the whole first layer gives (216.65/288.15)^5.2559 ≈
                // 0.2234, so 11000 m reads about 22632 Pa. Below sea level the height is negative
                // and the ratio exceeds 1.
                p *= gradient == 0
                    ? System.Math.Exp(-StandardGravity * height / (GasConstant * baseTemperature))
                    : System.Math.Pow((baseTemperature + gradient * height) / baseTemperature, -StandardGravity / (gradient * GasConstant));
            }
            return (float)p;
        }

        public Vector3 SunDirection
        {
            get
            {
                float zenith = MathHelper.ToRadians((float)sunZenithAngle), azimuth = MathHelper.ToRadians((float)sunAzimuth);
                return new Vector3((float)(System.Math.Sin(zenith) * System.Math.Sin(azimuth)), (float)System.Math.Cos(zenith), -(float)(System.Math.Sin(zenith) * System.Math.Cos(azimuth)));
            }
        }
        public Color SunColor { get { return sunColor; } set { sunColor = value; } }
        public Color MoonColor { get { return moonColor; } set { moonColor = value; } }
        public Color AtmosphereColor { get { return atmosphereColor; } set { atmosphereColor = value; } }
        public bool IsNight { get { return sunZenithAngle > 96; } }
        public double SunZenithAngle { get { return sunZenithAngle; } set { sunZenithAngle = value; } }
        public double SunAzimuth { get { return sunAzimuth; } set { sunAzimuth = value; } }

        public void Update(float dt)
        {
            UpdateWind(dt);
            UpdatePressure(dt);
        }

        public void GetWind(ref Vector3 position, ref Vector3 outVector)
        {
            GetWind(ref position, ref outVector, windSpeed, gustSpeed, turbulenceFactor);
        }

        /// <summary>
        /// Explicit form, for sampling with other wind values than the current ones. Gusts add up
        /// to gustSpeed to the wind as time goes; turbulence stirs it by about 3 m/s per unit of
        /// turbulenceFactor, varying over a hundred meters.
        /// </summary>
        public void GetWind(ref Vector3 position, ref Vector3 outVector, float windSpeed, float gustSpeed, float turbulenceFactor)
        {
            var toward = MathHelper.ToRadians(windDirection + 180);
            // One sample at the noise clock, not at the position, so every point feels the same
            // gust; the noise is mapped from about -1..1 to 0..1 and clamped. E.g. a sample of 0.2
            // gives 0.6, so windSpeed 10 with gustSpeed 5 makes 13.
            float gust = MathHelper.Clamp((float)(turbulencePerlin.GetValue(gustOffset, 0, 0) + 1) / 2, 0, 1);
            float speed = windSpeed + gustSpeed * gust;
            outVector = new Vector3((float)System.Math.Sin(toward), 0, -(float)System.Math.Cos(toward)) * speed;
            if (turbulenceFactor <= 0) return;
            // Scaling by 0.01 spreads the noise over about a hundred metres, and shifting Z by the
            // clock makes it drift with time.
            double x = position.X * 0.01, y = position.Y * 0.01, z = position.Z * 0.01 + gustOffset;
            outVector += new Vector3((float)turbulencePerlin.GetValue(x, y, z), (float)turbulencePerlin.GetValue(y, z, x), (float)turbulencePerlin.GetValue(z, x, y)) * 3 * turbulenceFactor;
        }

        private void UpdateWind(float dt)
        {
            gustOffset += dt * 0.2f;
        }

        /// <summary>
        /// Temperature, pressure and density at Altitude, the standard atmosphere shifted by the
        /// ground level temperature; then what follows from them.
        /// </summary>
        private void UpdatePressure(float dt)
        {
            currentTemperature = StandardTemperature(Altitude) + temperature - 288.15f;
            // Pressure follows the standard profile alone, whatever the temperature; only density
            // and the values built on it see the temperature offset.
            pressure = actualPressure = StandardPressure(Altitude);
            airDensity = pressure / (GasConstant * currentTemperature);
            relativeAirDensity = airDensity / SeaLevelAirDensity;
            speedOfSound = (float)System.Math.Sqrt(1.4 * GasConstant * currentTemperature);
            // Gagg and Farrar: an unboosted piston engine's share of its sea level power.
            horsePower = relativeAirDensity - (1 - relativeAirDensity) / 7.55f;
            // Density ratio 1 gives 0 m; 0.8 gives 44330.8 × (1 - 0.8^0.234969) ≈ 2264 m, about
            // 7428 ft. At that ratio HorsePower is 0.8 - 0.2 / 7.55 ≈ 0.774.
            densityAltitudeMeter = 44330.8f * (1 - (float)System.Math.Pow(relativeAirDensity, 0.234969));
            densityAltitudeFeet = densityAltitudeMeter * 3.28084f;
            // Magnus: vapour pressure (hPa) from the humidity, and the dew point it gives.
            float celsius = currentTemperature - 273.15f;
            actualVaporPressure = relativeHumidity * 6.1078f * (float)System.Math.Pow(10, 7.5 * celsius / (celsius + 237.3));
            float a = (float)System.Math.Log10(actualVaporPressure / 6.1078f);
            // Inverts the same formula to get the dew point in °C. At 15 °C saturation is about
            // 17.05 hPa, so humidity 0.5 gives 8.53 hPa. Then log10(8.53 / 6.1078) ≈ 0.1449, and
            // 237.3 × 0.1449 / (7.5 - 0.1449) ≈ 4.7 °C.
            dewPoint = 237.3f * a / (7.5f - a);
        }

        internal void Render()
        {
        }

        public void DrawBillboard(Vector3 position)
        {
        }
    }
}
