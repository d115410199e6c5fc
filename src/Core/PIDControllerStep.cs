/*
 * One entry of a gain schedule: UpdateParameters applies Definition once the reference reaches
 * Altitude. The type converter lets a property grid expand the nested definition in place.
 */
namespace Alvatec.InfiniteRunway.Core
{
    using ProtoBuf;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [ProtoContract, DataContract]
    public class PIDControllerStep
    {
        private float altitude;
        private PIDControllerDefinition definition;

        [ProtoMember(1), DataMember]
        public float Altitude { get { return altitude; } set { altitude = value; } }
        [ProtoMember(2), DataMember, TypeConverter(typeof(ExpandableObjectConverter))]
        public PIDControllerDefinition Definition { get { return definition; } set { definition = value; } }
    }
}
