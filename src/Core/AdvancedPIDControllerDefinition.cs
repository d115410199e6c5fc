/*
 * Serializable gain schedule for one autopilot controller, with fixed protobuf member numbers 1
 * and 2 for its steps and type.
 */
namespace Alvatec.InfiniteRunway.Core
{
    using System;
    using System.Runtime.Serialization;
    using ProtoBuf;

    [ProtoContract, DataContract]
    public class AdvancedPIDControllerDefinition
    {
        private PIDControllerStep[] steps;
        private AutopilotControllerType type;

        [DataMember, ProtoMember(1)]
        public PIDControllerStep[] Steps { get { return steps; } set { steps = value; } }
        [DataMember, ProtoMember(2)]
        public AutopilotControllerType Type { get { return type; } set { type = value; } }
    }
}
