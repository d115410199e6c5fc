/*
 * Declares subscription data for serialization under protobuf numbers 1 to 3; each property has
 * only a setter, and those setters keep no value.
 */
namespace Alvatec.InfiniteRunway
{
    using Alvatec.InfiniteRunway.Cloud;
    using ProtoBuf;
    using System;
    using System.Runtime.Serialization;

    [ProtoContract, DataContract]
    public class SubscriptionPersistentData
    {
        private SubscriptionStatus[] subscriptions;
        private string token;

        [DataMember, ProtoMember(1)]
        public SubscriptionStatus[] Subscriptions { set{} }
        [ProtoMember(2), DataMember]
        public DateTime LastChecked { set{} }
        [ProtoMember(3), DataMember]
        public string Token { set{} }
    }
}
