/*
 * A protobuf contract for one ATC facility's situation, with its frequency ID as field 200.
 */
using System;
using ProtoBuf;

namespace Alvatec.InfiniteRunway
{
    [ProtoContract]
    public class ATCFacilitySituation
    {
        [ProtoMember(200)]
        public Guid FrequencyID { set { } }
    }
}
