using System.Collections.Generic;
using System.Linq;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.Simulation.Scenery
{
    /// <summary>
    /// The weather scripts set: the wind (knots, from a heading) and five layers, each with a
    /// keyframe of its air from its lower altitude up. Reset makes the wind and the lowest enabled
    /// layer the weather the flight moves to.
    /// </summary>
    public class WeatherLayers
    {
        public WeatherWind Wind { get; } = new WeatherWind();

        public List<WeatherLayer> Layers { get; } = Enumerable.Range(0, 5).Select(i => new WeatherLayer()).ToList();

        /// <summary>
        /// The keyframe becomes the first of the layer, and the weather moves to it.
        /// </summary>
        public void Swap(WeatherLayerKeyframe keyframe, int layer, int count)
        {
            this.Layers[layer].Keyframes.RemoveRange(0, count);
            this.Layers[layer].Keyframes.Insert(0, keyframe);
        }

        public void Reset()
        {
            var air = this.Layers.Select(l => l.Keyframes[0]).FirstOrDefault(k => k.Enabled) ?? this.Layers[0].Keyframes[0];
            InfiniteRunwayCore.Instance.SetWeather(this.Wind.Heading, this.Wind.Speed * 0.5144f, air.Atmosphere.Turbulence, air.Atmosphere.Temperature);
        }
    }

    public class WeatherWind
    {
        public float Speed { get; set; }
        public float Heading { get; set; }
    }

    public class WeatherLayer
    {
        public List<WeatherLayerKeyframe> Keyframes { get; set; } = new List<WeatherLayerKeyframe> { new WeatherLayerKeyframe() };
    }

    public class WeatherLayerKeyframe
    {
        public bool Enabled { get; set; }
        public LayerAtmosphere Atmosphere { get; } = new LayerAtmosphere();
    }

    public class LayerAtmosphere
    {
        public float Turbulence { get; set; }
        public float Temperature { get; set; } = 15;
        public LayerLimitation Limitation { get; } = new LayerLimitation();
    }

    public class LayerLimitation
    {
        public double LowerAltitude { get; set; }
        public bool UsePart { get; set; }
    }
}
