/*
 * Gains and limits for one PID loop, read by PIDController.Update. Kp, Ki and Kd weight the error,
 * its integral and its rate; MaxI bounds the integral on both sides; MinOutput and MaxOutput bound
 * the sum. The protobuf numbers identify fields in stored data and don't follow property order
 * (Type is 6, MinOutput 7).
 */
namespace Alvatec.InfiniteRunway.Core
{
    using ProtoBuf;
    using System;
    using System.Runtime.Serialization;

    [DataContract, ProtoContract]
    public class PIDControllerDefinition
    {
        private float kp;
        private float ki;
        private float maxI;
        private float kd;
        private float maxOutput;
        private float minOutput;
        private AutopilotControllerType type;

        [ProtoMember(1), DataMember]
        public float Kp { get { return kp; } set { kp = value; } }
        [DataMember, ProtoMember(2)]
        public float Ki { get { return ki; } set { ki = value; } }
        [ProtoMember(3), DataMember]
        public float MaxI { get { return maxI; } set { maxI = value; } }
        [DataMember, ProtoMember(4)]
        public float Kd { get { return kd; } set { kd = value; } }
        [ProtoMember(5), DataMember]
        public float MaxOutput { get { return maxOutput; } set { maxOutput = value; } }
        [DataMember, ProtoMember(7)]
        public float MinOutput { get { return minOutput; } set { minOutput = value; } }
        [DataMember, ProtoMember(6)]
        public AutopilotControllerType Type { get { return type; } set { type = value; } }
    }
}
