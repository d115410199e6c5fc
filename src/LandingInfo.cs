using Alvatec.InfiniteRunway;
using Newtonsoft.Json;
using System;
namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Data about one landing: wind, crosswind component, G forces, runway, turbulence and the
	/// preset wind and gust.
	/// </summary>
	public class LandingInfo
	{
        private float windSpeed;
        private float crossWindComponent;
        private float gForces;
        private Runway runway;
        private float turbulenceFactor;
        private float presetWind;
        private float presetGust;

        public DateTime Time
        {
            set
            {

            }
        }
        public float WindSpeed
        {
            set
            {

            }
        }
        public float CrossWindComponent
        {
            set
            {

            }
        }
        public float GForces
        {
            set
            {

            }
        }
        public Runway Runway
        {
            set
            {

            }
        }
        /// <summary>
        /// The preset wind and gust are kept apart from the measured wind speed, so both values can
        /// be stored for the same landing.
        /// </summary>
        public float PresetWind { set { presetWind = value; } }
        public float PresetGust { set { presetGust = value; } }
        public float TurbulenceFactor { set { turbulenceFactor = value; } }
    }
}
