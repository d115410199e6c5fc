/*
 * Declares the data contracts for an account and purchase message exchange: a system check, login,
 * registration, user name and email changes, and coin pack and game item purchases. Request types
 * inherit the caller's identity fields from RequestBase, and most response types inherit the user
 * ID and status fields from ResponseBase. MessageContainer wraps any one message in a single
 * member typed as the shared root, so one envelope shape carries every kind. Properties have
 * public setters and private getters, so outside code can fill a message but not read it back,
 * while a serializer that honours DataMember still reads the members.
 */
using System;
using System.Runtime.Serialization;

namespace InfiniteFlight.DataTypes
{
    /// <summary>
    /// This empty root exists so MessageContainer.Message can hold any request or response by its
    /// base type.
    /// </summary>
    [DataContract]
    public class MessageBase
    {
    }

    /// <summary>
    /// Every request below inherits these identity fields, so each request is sent with the user
    /// ID, platform and device user ID set on it.
    /// </summary>
    [DataContract]
    public class RequestBase : MessageBase
    {
        [DataMember]
        public Guid UserID { private get; set; }

        [DataMember]
        public PlatformID PlatformID { private get; set; }

        [DataMember]
        public string DeviceUserID { private get; set; }
    }

    /// <summary>
    /// The shared fields of a reply: which user it concerns and the status returned with it.
    /// </summary>
    [DataContract]
    public class ResponseBase : MessageBase
    {
        [DataMember]
        public Guid UserID { private get; set; }

        [DataMember]
        public ResponseMessage Status { private get; set; }
    }

    // Because Message is declared as MessageBase, DataContractSerializer can write or read a
    // derived type there only if that type is listed here. A new message class must be added to
    // this list, or putting it in the container fails with a SerializationException.
    [DataContract]
    [KnownType(typeof(GetUsersResponse))]
    [KnownType(typeof(GetUserFlightRankingResponse))]
    [KnownType(typeof(TransferUsersRequest))]
    [KnownType(typeof(GetUserFlightRankingResponse))]
    [KnownType(typeof(GetFlightRankingResponse))]
    [KnownType(typeof(GetLeaderboardScoresRequest))]
    [KnownType(typeof(UploadScoreResponse))]
    [KnownType(typeof(UploadScoreRequest))]
    [KnownType(typeof(UploadFlightResponse))]
    [KnownType(typeof(GetCoinPacksRequest))]
    [KnownType(typeof(GiftItemRequest))]
    [KnownType(typeof(GetUsersRequest))]
    [KnownType(typeof(RegisterUserResponse))]
    [KnownType(typeof(RegisterUserRequest))]
    [KnownType(typeof(CheckSystemsResponse))]
    [KnownType(typeof(CheckSystemsRequest))]
    [KnownType(typeof(GetGameItemsResponse))]
    [KnownType(typeof(GetGameItemsRequest))]
    [KnownType(typeof(GetCoinPacksResponse))]
    [KnownType(typeof(UploadFlightRequest))]
    [KnownType(typeof(LoginResponse))]
    [KnownType(typeof(LoginRequest))]
    [KnownType(typeof(GiftItemResponse))]
    [KnownType(typeof(GetFlightRankingRequest))]
    [KnownType(typeof(GetLeaderboardScoresResponse))]
    [KnownType(typeof(TransferUsersResponse))]
    [KnownType(typeof(GetUserFlightRankingRequest))]
    [KnownType(typeof(PurchaseCoinPackRequest))]
    [KnownType(typeof(RetrievePurchasedItemsResponse))]
    [KnownType(typeof(RetrievePurchasedItemsRequest))]
    [KnownType(typeof(UpdateEmailResponse))]
    [KnownType(typeof(UpdateEmailRequest))]
    [KnownType(typeof(UpdateUsernameResponse))]
    [KnownType(typeof(UpdateUsernameRequest))]
    [KnownType(typeof(PurchaseGameItemResponse))]
    [KnownType(typeof(PurchaseGameItemRequest))]
    [KnownType(typeof(PurchaseCoinPackResponse))]
    public class MessageContainer
    {
        [DataMember]
        public MessageBase Message { private get; set; }
    }

    [DataContract]
    public class CheckSystemsRequest : RequestBase
    {
    }

    /// <summary>
    /// This class inherits from RequestBase, so it carries the request identity fields rather than
    /// the UserID and Status of ResponseBase.
    /// </summary>
    [DataContract]
    public class CheckSystemsResponse : RequestBase
    {
        [DataMember]
        public bool AllSystemsAvailable { private get; set; }

        [DataMember]
        public string Message { private get; set; }
    }

    [DataContract]
    public class LoginRequest : RequestBase
    {
        /// <summary>
        /// The password is sent as raw bytes; a data contract serializer writes a byte array as
        /// base64 text.
        /// </summary>
        [DataMember]
        public byte[] Password { private get; set; }

        [DataMember]
        public string Email { private get; set; }

        [DataMember]
        public string Username { private get; set; }

        [DataMember]
        public string Version { private get; set; }
    }

    [DataContract]
    public class LoginResponse : ResponseBase
    {
        /// <summary>
        /// Decimal keeps coin amounts free of binary floating point rounding.
        /// </summary>
        [DataMember]
        public decimal Coins { private get; set; }

        [DataMember]
        public string Email { private get; set; }

        [DataMember]
        public string Username { private get; set; }

        [DataMember]
        public Guid[] Purchases { private get; set; }

        [DataMember]
        public bool DisablePurchases { private get; set; }

        [DataMember]
        public int TotalFlightTime { private get; set; }

        [DataMember]
        public int TotalLandingCount { private get; set; }
    }

    [DataContract]
    public class PurchaseCoinPackRequest : RequestBase
    {
        [DataMember]
        public Guid CoinPackID { private get; set; }

        [DataMember]
        public string StoreReceipt { private get; set; }
    }

    [DataContract]
    public class PurchaseCoinPackResponse : ResponseBase
    {
        [DataMember]
        public decimal Coins { private get; set; }
    }

    [DataContract]
    public class PurchaseGameItemRequest : RequestBase
    {
        [DataMember]
        public Guid GameItemID { private get; set; }

        [DataMember]
        public string StoreReceipt { private get; set; }
    }

    [DataContract]
    public class PurchaseGameItemResponse : ResponseBase
    {
        [DataMember]
        public decimal Coins { private get; set; }
    }

    [DataContract]
    public class UpdateUsernameRequest : RequestBase
    {
        [DataMember]
        public string Username { private get; set; }
    }

    [DataContract]
    public class UpdateUsernameResponse : ResponseBase
    {
    }

    [DataContract]
    public class UpdateEmailRequest : RequestBase
    {
        [DataMember]
        public string Email { private get; set; }
    }

    [DataContract]
    public class UpdateEmailResponse : ResponseBase
    {
        [DataMember]
        public string Email { private get; set; }
    }

    [DataContract]
    public class RegisterUserRequest : RequestBase
    {
        [DataMember]
        public string Username { private get; set; }

        [DataMember]
        public byte[] Password { private get; set; }

        [DataMember]
        public string Email { private get; set; }
    }

    [DataContract]
    public class RegisterUserResponse : ResponseBase
    {
    }
}
