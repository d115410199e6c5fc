/*
 * Declares the User and Purchase data types, which carry no logic. ApiCall.Authenticate builds
 * User, filling Id, CallSign, DisplayName, LoginID and Status; its JSON names equal the property
 * names. Purchase uses data contract attributes, which Json.NET also honors, so only its
 * DataMember properties are serialized.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using UIKit;

namespace Alvatec.InfiniteRunway.Cloud
{
    public class User
    {
        public string Id { set; get; }

        [JsonProperty(PropertyName = "UserID")]
        public string UserID { set; get; }

        /// <summary>
        /// The password of the user's multiplayer server.
        /// </summary>
        [JsonProperty(PropertyName = "Password")]
        public string Password { set; get; }

        [JsonProperty(PropertyName = "LoginID")]
        public string LoginID { set; get; }

        [JsonProperty(PropertyName = "DisplayName")]
        public string DisplayName { set; get; }

        [JsonProperty(PropertyName = "CallSign")]
        public string CallSign { set; get; }

        [JsonProperty(PropertyName = "Status")]
        public short Status { set; get; }
    }

    /// <summary>
    /// Under DataContractSerializer the type is named Purchases, and each member keeps its property
    /// name.
    /// </summary>
    [DataContract(Name = "Purchases")]
    public class Purchase
    {
        [DataMember(Name = "Id")]
        public string Id { set; get; }

        [DataMember(Name = "Receipt")]
        public string Receipt { set; get; }

        [DataMember(Name = "PurchaseTime")]
        public DateTime PurchaseTime { set; get; }

        [DataMember(Name = "ExpirationTime")]
        public DateTime ExpirationTime { set; get; }

        [DataMember(Name = "ProductID")]
        public string ProductID { set; get; }

        [DataMember(Name = "UserID")]
        public string UserID { set; get; }

        [DataMember(Name = "Platform")]
        public string Platform { set; get; }
    }
}
