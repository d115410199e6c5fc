/*
 * Describes one selectable flaps setting as serializable data: slat and flap angles plus a long
 * and a short display name, stored as given.
 */
using Microsoft.Xna.Framework;
using System.Runtime.Serialization;
using ProtoBuf;

namespace Alvatec.InfiniteRunway
{
	[DataContract]
	[ProtoContract]
	public class FlapsConfiguration
	{
		private float slatsAngle;
		private float flapsAngle;
		private string name;
		private string shortName;

		/// <summary>
		/// The tag numbers, not the property names, identify fields in protobuf data, so they must
		/// stay unchanged.
		/// </summary>
		[DataMember]
		[ProtoMember (1)]
		public float SlatsAngle {
            get { return slatsAngle; }
            set
            {
                slatsAngle = value;
            }
		}
		
		[DataMember]
		[ProtoMember (2)]
		public float FlapsAngle {
			get { return flapsAngle; }
			set
			{
				flapsAngle = value;
			}
		}

		[DataMember]
		[ProtoMember (3)]
		public string Name {
			get { return name; }
			set
			{
				name = value;
			}
		}
		
		[DataMember]
		[ProtoMember (4)]
		public string ShortName {
            get { return shortName; }
            set
            {
                shortName = value;
            }
		}
	}
}
