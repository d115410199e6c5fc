using Alvatec.Framework;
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
    }
}
