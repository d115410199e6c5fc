/*
 * A snapshot of an aircraft's position, attitude, controls, systems and weather, written by two
 * serializers: protobuf through the numbered ProtoMember tags, and the data contract serializer
 * through DataMember. The two do not carry the same members: AutopilotState and SystemStates go
 * only through protobuf, and VelocityVector, AngularVelocity, SpoilersAngle and ReverseState
 * through neither.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
    [DataContract]
    [ProtoContract]
    public class SavedAircraftState
    {
        /// <summary>
        /// Null until set; nothing here creates the dictionary.
        /// </summary>
        Dictionary<int, object> systemStates = null;
        float heading;
        float bankAngle;
        float pitch;
        float altitude;

		/// <summary>
		/// The ProtoMember numbers identify the fields in stored protobuf data, so each number must
		/// keep its member; giving a number to another member would read old data into the wrong
		/// one.
		/// </summary>
		[ProtoMember(1)]
        [DataMember]
        public Coordinate Location { get; set; }

		[ProtoMember(2)]
        [DataMember]
        public float Heading { set { heading = value; } get { return heading; } }

		[ProtoMember(3)]
        [DataMember]
        public float BankAngle { set { bankAngle = value; } get { return bankAngle; } }

		[ProtoMember(4)]
        [DataMember]
        public float Pitch { set { pitch = value; } get { return pitch; } }

		[ProtoMember(5)]
        [DataMember]
        public float Altitude { set { altitude = value; } get { return altitude; } }

		[ProtoMember(6)]
        [DataMember]
        public float GroundSpeed { set { groundSpeed = value; } get { return groundSpeed; } }

		[ProtoMember(7)]
        [DataMember]
        public Matrix Transformation { get; set; }

		/// <summary>
		/// No DataMember, so only protobuf carries the autopilot state.
		/// </summary>
		[ProtoMember(8)]
        public AutopilotState AutopilotState { set { autopilotState = value; } get { return autopilotState; } }

        public SavedAircraftState()
        {
            
        }

		[ProtoMember(9)]
        [DataMember]
		public float Throttle { set { throttle = value; } get { return throttle; } }

		[ProtoMember(10)]
        [DataMember]
        public int FlapsIndex { set { flapsIndex = value; } get { return flapsIndex; } }

		[ProtoMember(11)]
        [DataMember]
        public bool IsBraking { set { isBraking = value; } get { return isBraking; } }

		[ProtoMember(12)]
        [DataMember]
        public GearState GearState { set { gearState = value; } get { return gearState; } }

		[ProtoMember(13)]
        [DataMember]
        public SpoilerCommandState SpoilersState { set { spoilersState = value; } get { return spoilersState; } }

        /// <summary>
        /// Gets or sets the states of the aircraft systems.
        /// </summary>
        /// <value>The system states.</value>
        [ProtoMember(14)]
        public Dictionary<int, object> SystemStates
        {
            set
            {
                systemStates = value;
            }
            get
            {
                return systemStates;
            }
        }

        /// <summary>
        /// The weather when the state was taken, so a return to it brings that weather back.
        /// </summary>
        [ProtoMember(15)]
        [DataMember]
        public WeatherState WeatherState { get; set; }

        /// <summary>
        /// Marked for neither serializer, so a stored state comes back without these values.
        /// </summary>
        public Vector3 VelocityVector { set; get; }
        public Vector3 AngularVelocity { set; get; }
        public float SpoilersAngle { set { spoilersAngle = value; } get { return spoilersAngle; } }
        float groundSpeed;

		AutopilotState autopilotState;
        float throttle;

		int flapsIndex;
        bool isBraking;

		GearState gearState;
        SpoilerCommandState spoilersState;

		public bool ReverseState { set { reverseState = value; } get { return reverseState; } }
        float spoilersAngle;

		bool reverseState;
    }
}
