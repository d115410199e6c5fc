/*
 * Declares the messages for gifting game items by their IDs and for a user list request with sort
 * field, order and filter text.
 */
using System;
using System.Runtime.Serialization;

namespace InfiniteFlight.DataTypes
{
    [DataContract]
    public class GiftItemRequest : RequestBase
    {
        [DataMember]
        public Guid[] GameItems { private get; set; }
    }

    [DataContract]
    public class GiftItemResponse : ResponseBase
    {
    }

    [DataContract]
    public class GetUsersRequest : RequestBase
    {
        [DataMember]
        public UserSorting Sorting { private get; set; }

        [DataMember]
        public SortingOrder Order { private get; set; }

        [DataMember]
        public string Filter { private get; set; }
    }
}
