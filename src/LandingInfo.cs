/*
 * Records one landing: its time, wind and crosswind, touchdown g, runway, turbulence, and the
 * atmosphere's wind and gust settings. Each value is kept in a plain field behind a get-set
 * property.
 */
using Alvatec.InfiniteRunway;
using Newtonsoft.Json;
using System;
namespace Alvatec.InfiniteRunway
{
	public class LandingInfo
	{
        private float windSpeed;
        private float crossWindComponent;
        private float gForces;
        private Runway runway;
        private float turbulenceFactor;
        private float presetWind;
        private float presetGust;

        public DateTime Time { get; set; }
        /// <summary>
        /// In knots, as ATCFlightAnalyzer records it from the atmosphere's metres per second.
        /// </summary>
        public float WindSpeed
        {
            get { return this.windSpeed; }
            set { this.windSpeed = value; }
        }
        /// <summary>
        /// In knots: the wind speed times the absolute sine of the angle between the wind direction
        /// and the runway end's heading. For example, 20 kt at 30° off gives 10 kt.
        /// </summary>
        public float CrossWindComponent
        {
            get { return this.crossWindComponent; }
            set { this.crossWindComponent = value; }
        }
        /// <summary>
        /// The g along the aircraft's up axis at touchdown; the rating counts each landing under
        /// 1.5 as a bonus.
        /// </summary>
        public float GForces
        {
            get { return this.gForces; }
            set { this.gForces = value; }
        }
        public Runway Runway
        {
            get { return this.runway; }
            set { this.runway = value; }
        }
        /// <summary>
        /// The atmosphere's wind and gust as they were, with no conversion to knots.
        /// </summary>
        public float PresetWind { set { presetWind = value; } get { return presetWind; } }
        public float PresetGust { set { presetGust = value; } get { return presetGust; } }
        public float TurbulenceFactor { set { turbulenceFactor = value; } get { return turbulenceFactor; } }
    }
}
