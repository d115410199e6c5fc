/*
 * A protobuf contract for a situation's ATC facilities, as field 1, with an empty constructor and
 * one that takes another situation.
 */
using System.Linq;
using ProtoBuf;

namespace Alvatec.InfiniteRunway
{
    [ProtoContract]
    public class ATCSituation
    {
        private ATCFacilitySituation[] facilities;

        [ProtoMember(1)]
        public ATCFacilitySituation[] Facilities
        {
            set
            {

            }
        }

        public ATCSituation()
        {

        }

        public ATCSituation(ATCSituation from)
        {
        }
    }
}
