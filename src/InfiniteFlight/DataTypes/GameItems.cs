/*
 * Declares the requests and responses for reading the store catalogue and a user's purchases. Each
 * request adds nothing to the identity fields it inherits, and each response returns one array of
 * coin packs, game items or item IDs.
 */
using System;
using System.Runtime.Serialization;

namespace InfiniteFlight.DataTypes
{
    [DataContract]
    public class GetCoinPacksRequest : RequestBase
    {
    }

    [DataContract]
    public class GetCoinPacksResponse : ResponseBase
    {
        [DataMember]
        public CoinPackItem[] CoinPacks { private get; set; }
    }

    [DataContract]
    public class GetGameItemsRequest : RequestBase
    {
    }

    [DataContract]
    public class GetGameItemsResponse : ResponseBase
    {
        [DataMember]
        public GameItem[] GameItems { private get; set; }
    }

    [DataContract]
    public class RetrievePurchasedItemsRequest : RequestBase
    {
    }

    [DataContract]
    public class RetrievePurchasedItemsResponse : ResponseBase
    {
        [DataMember]
        public Guid[] GameItemIDs { private get; set; }
    }
}
