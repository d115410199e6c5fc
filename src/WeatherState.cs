using Alvatec.Framework;
using Alvatec.InfiniteRunway.Weather;
using ProtoBuf;
using System.Runtime.Serialization;
using Microsoft.Xna.Framework;
using LibNoise.Xna;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Weather snapshot saved alongside the aircraft state; tags 1 to 6 are fixed on the wire and
    /// must not be renumbered.
    /// </summary>
    [ProtoContract]
    [DataContract]
    public class WeatherState
    {
		[ProtoMember(1)]
        [DataMember]
        public float Visibility { set { visibility = value; } get { return visibility; } }

		[ProtoMember(2)]
        [DataMember]
        public float WindDirection { set { windDirection = value; } get { return windDirection; } }

		[ProtoMember(3)]
        [DataMember]
        public float WindVelocity { set { windVelocity = value; } get { return windVelocity; } }

		[ProtoMember(4)]
        [DataMember]
        public float GustVelocity { set { gustVelocity = value; } get { return gustVelocity; } }

		/// <summary>
		/// Fields are declared apart from their properties; only the property attributes decide
		/// what is serialized.
		/// </summary>
		float temperature;

		[ProtoMember(5)]
        [DataMember]
        public float Temperature { set { temperature = value; } get { return temperature; } }

		[ProtoMember(6)]
        [DataMember]
        public float TurbulenceFactor { set { turbulenceFactor = value; } get { return turbulenceFactor; } }
        float visibility;

		float windDirection;
        float windVelocity;

		float gustVelocity;
        float turbulenceFactor;

        /// <summary>
        /// The weather the atmosphere has now; the temperature is the ground level one, in °C.
        /// </summary>
        public static WeatherState Capture(Atmosphere atmosphere)
        {
            return new WeatherState
            {
                Visibility = atmosphere.Visibility, WindDirection = atmosphere.WindDirection, WindVelocity = atmosphere.WindSpeed,
                GustVelocity = atmosphere.GustSpeed, Temperature = atmosphere.GroundLevelTemperature - 273.15f, TurbulenceFactor = atmosphere.TurbulenceFactor,
            };
        }

        /// <summary>
        /// Puts the atmosphere back in this weather at once.
        /// </summary>
        public void Restore(Atmosphere atmosphere)
        {
            atmosphere.Visibility = visibility;
            atmosphere.WindDirection = windDirection;
            atmosphere.WindSpeed = windVelocity;
            atmosphere.GustSpeed = gustVelocity;
            atmosphere.TurbulenceFactor = turbulenceFactor;
            atmosphere.SetTemperature(temperature, 0);
        }

        /// <summary>
        /// The weather a decoded report gives: the wind from its direction in m/s, the gust as what
        /// it adds to the wind, the first visibility in metres and the temperature in °C. What the
        /// report leaves out (a variable direction, the turbulence) stays as in the current weather.
        /// </summary>
        public static WeatherState FromReport(Metar report, WeatherState current)
        {
            var weather = (WeatherState)current.MemberwiseClone();
            Wind wind = report.wind;
            if (wind.Direction != null && wind.Direction.IsPopulated) weather.WindDirection = (float)wind.Direction.Value;
            if (wind.Speed != null)
            {
                weather.WindVelocity = (float)wind.Speed.Value;
                weather.GustVelocity = wind.Gust == null ? 0 : (float)(wind.Gust.Value - wind.Speed.Value);
            }
            if (report.visibilityList.Count > 0) weather.Visibility = (float)report.visibilityList[0].Value;
            if (report.temperature.IsPopulated) weather.Temperature = (float)Metric.KtoC.To(report.temperature.Value);
            return weather;
        }

        /// <summary>
        /// A station's decoded report as the API gives it for a place: the altitude asked (m), the
        /// wind from its direction (degrees) in knots, the first visibility (m), the temperature and
        /// dew point (°C), the altimeter (hPa), the station and where it is, the time and the report.
        /// </summary>
        public class WeatherReport
        {
            public float Altitude, WindDirection, Visibility, WindSpeed, Temp, Dewpoint, Altimeter;
            public double Latitude, Longitude;
            public string ReportType = "METAR", RadarStation, Time, Value;

            public WeatherReport(Metar report, Place station, float altitude)
            {
                Wind wind = report.wind;
                Altitude = altitude;
                WindDirection = wind.Direction != null && wind.Direction.IsPopulated ? (float)wind.Direction.Value : 0;
                WindSpeed = wind.Speed == null ? 0 : (float)Metric.MPStoKTS.To(wind.Speed.Value);
                Visibility = report.visibilityList.Count > 0 ? (float)report.visibilityList[0].Value : 0;
                Temp = (float)Metric.KtoC.To(report.temperature.Value);
                Dewpoint = (float)Metric.KtoC.To(report.dewpoint.Value);
                Altimeter = (float)Metric.inHtomB.To(report.pressure.Value);
                RadarStation = station.ICAO;
                Latitude = station.Position.Latitude;
                Longitude = station.Position.Longitude;
                Time = report.time.TextandUnit;
                Value = report.metarStr;
            }
        }
    }
}
