/*
 * Describes one engine as serializable data: a type name, a position, model node names, maximum
 * thrust and the fuel burn at it, four TableInterpolator tables and a node rotation axis. Every
 * setter here only stores its value and raises no change notification.
 */
using Microsoft.Xna.Framework;
using System.Security.Cryptography;
using Alvatec.Framework;
using System.Runtime.Serialization;
using ProtoBuf;

namespace Alvatec.InfiniteRunway.Core
{
	[DataContract]
	[ProtoContract]
	public class EngineDefinition : NotifyPropertyChangedObject
	{
		private float maxThrust;
		private float maxThrustFuelBurn;
		private TableInterpolator n1ByThrottle;
		private TableInterpolator n2ByN1;
		private TableInterpolator rpmByN1;
		private TableInterpolator thrustByPressureAltitude;
		private string engineTypeName;
		private string[] nodes;

		/// <summary>
		/// ProtoMember tags 1 to 10 follow the declaration order and fix the binary layout, so a
		/// new member needs a new number for existing data to keep reading correctly.
		/// </summary>
		[ProtoMember(1)]
		[DataMember]
		public string EngineTypeName {
            get { return engineTypeName; }
            set
            {
                engineTypeName = value;
            }
		}
		
		/// <summary>
		/// Position and NodeRotationAxis are auto-properties and are tagged like the backed
		/// members.
		/// </summary>
		[ProtoMember(2)]
		[DataMember]
		public Vector3 Position {
            get; set;
		}
		
		/// <summary>
		/// This is null until assigned.
		/// </summary>
		[ProtoMember(3)]
		[DataMember]
		public string[] Nodes {
            get { return nodes; }
            set
            {
                nodes = value;
            }
		}
		
		[ProtoMember (4)]
		[DataMember]
		public float MaxThrust {
            get { return maxThrust; }
            set
            {
                maxThrust = value;
            }
		}
		
		[ProtoMember (5)]
		[DataMember]
		public float MaxThrustFuelBurn {
            get { return maxThrustFuelBurn; }
            set
            {
                maxThrustFuelBurn = value;
            }
		}
		
		[ProtoMember (6)]
		[DataMember]
		public TableInterpolator N1ByThrottle {
            get { return n1ByThrottle; }
            set
            {
                n1ByThrottle = value;
            }
		}
		
		[ProtoMember (7)]
		[DataMember]
		public TableInterpolator N2ByN1 {
            get { return n2ByN1; }
            set
            {
                n2ByN1 = value;
            }
		}
		
		[ProtoMember (8)]
		[DataMember]
		public TableInterpolator RPMByN1 {
            get { return rpmByN1; }
            set
            {
                rpmByN1 = value;
            }
		}
		
		[ProtoMember (9)]
		[DataMember]
		public TableInterpolator ThrustByPressureAltitude {
            get { return thrustByPressureAltitude; }
            set
            {
                thrustByPressureAltitude = value;
            }
		}
		
		[ProtoMember (10)]
		[DataMember]
		public Vector3 NodeRotationAxis {
            get; set;
		}
	}
}
