/*
 * Data contracts for the cloud service: multiplayer sessions, subscriptions, purchases and global
 * configuration, shaped for DataContractSerializer. The two subscription types, SubscriptionData
 * and SubscriptionStatus, are also shaped for protobuf-net. Most types only hold values. The
 * computed members are SessionInfo's LoadString and its two Guid views, and GlobalConfiguration's
 * key lookup. Only members marked DataMember belong to a data contract, so unmarked SessionInfo
 * members stay out of serialized form. SubscriptionData nests SubscriptionStatus entries, and
 * PurchasesRegistrationRequest nests PurchaseInfo entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ProtoBuf;

namespace Alvatec.InfiniteRunway.Cloud {
    [DataContract()]
    [ProtoContract()]
    public class SubscriptionData {
        private SubscriptionStatus[] subscriptions;
        private string state;
        private string token;

        /// <summary>
        /// The ProtoMember numbers 1 to 4 are the field tags on the protobuf wire, so renumbering
        /// or reusing one breaks reading data written with the old tags. DataMember uses the
        /// property names instead.
        /// </summary>
        [DataMember()]
        [ProtoMember(1)]
        public SubscriptionStatus[] Subscriptions { set { } }
        [DataMember()]
        [ProtoMember(2)]
        public string State { set { } }
        [DataMember()]
        [ProtoMember(3)]
        public DateTime LastChecked { set { } }
        [DataMember()]
        [ProtoMember(4)]
        public string Token { set { } }
    }


    [DataContract()]
    public class SessionInfo {
        private string server;
        private string configuration;
        private Dictionary<AirportClassification, AirspaceRule> airspaceRulesByClass;
        private string serverRegion;
        private int maxUsers;
        private string description;
        private string id;
        private string name;
        private int userCount;
        private SessionType type;
        private SessionProtocol protocol;
        private bool compression;
        private string version;
        private SessionConfiguration sessionConfiguration;
        private string serverHost;
        private int serverPort;

        [DataMember()]
        public string ServerRegion { get { return serverRegion; } set { serverRegion = value; } }
        [DataMember()]
        public string Server { get { return server; } set { server = value; } }
        [DataMember()]
        public int MaxUsers { get { return maxUsers; } set { maxUsers = value; } }
        [DataMember()]
        public string Description { get { return description; } set { description = value; } }
        [DataMember()]
        public string Id { get { return id; } set { id = value; } }
        [DataMember()]
        public string Name { get { return name; } set { name = value; } }
        [DataMember()]
        public int UserCount { get { return userCount; } set { userCount = value; } }

        [DataMember()]
        public SessionType Type { set { } }

        [DataMember()]
        public SessionProtocol Protocol { set { } }

        [DataMember()]
        public bool Compression { set { } }

        [DataMember()]
        public string Version { set { } }

        [DataMember()]
        public string Configuration { set { } }

        /// <summary>
        /// From here down no member carries DataMember, so SessionConfiguration, ServerHost,
        /// ServerPort, Load, LoadString, MinStandingString, ID, ServerID, Users and JobState are
        /// never written or read by the DataContractSerializer.
        /// </summary>
        public SessionConfiguration SessionConfiguration { set { } }
        public string ServerHost { set { } }
        public int ServerPort { set { } }
        public int Load { get; }
        /// <summary>
        /// Built from the userCount and maxUsers fields on each read: 12 users of 50 gives "12/50".
        /// A zero maxUsers prints as "12/0", since nothing divides.
        /// </summary>
        public string LoadString { get { return userCount + "/" + maxUsers; } }
        public string MinStandingString { get; }

        /// <summary>
        /// Id and Server as the Guids the chosen multiplayer session is kept under.
        /// </summary>
        public Guid ID { get { return new Guid(id); } }
        /// <summary>
        /// Guid(string), here and in ID above, throws ArgumentNullException when the field is null
        /// and FormatException when it is not a Guid string. Both properties therefore assume Id
        /// and Server hold well-formed Guids, and each read parses a new Guid.
        /// </summary>
        public Guid ServerID { get { return new Guid(server); } }
        public Guid[] Users { get; set; }

        /// <summary>
        /// Whether the session offers the pilot an ATC job; none until it says so.
        /// </summary>
        public JobState JobState { get; set; }
    }


    [ProtoContract()]
    [DataContract()]
    public class SubscriptionStatus {
        /// <summary>
        /// The values of CloudSettings.Purchasestatus; none (0) means no subscription was bought.
        /// </summary>
        public const int Subscribed = 1;
        public const int PurchaseFailed = 2;

        private string productID;
        private bool isValid;
        private string state;

        [DataMember()]
        [ProtoMember(1)]
        public string ProductID { set { } }
        [DataMember()]
        [ProtoMember(2)]
        public bool IsValid { set { } }
        [DataMember()]
        [ProtoMember(3)]
        public DateTime ExpirationDate { set { } }
        [DataMember()]
        [ProtoMember(4)]
        public string State { set { } }
    }


    [DataContract()]
    public class SubscriptionStatusRequest {
        [DataMember()]
        public Guid UserID { set { } }
    }


    [DataContract()]
    public class SessionsRequest {
        private Version version;

        [DataMember()]
        public Guid UserID { set { } }
        [DataMember()]
        public Version Version { set { } }
    }
    
    [DataContract()]
    public class PurchaseInfo {
        private InfiniteFlight.DataTypes.PlatformID platformID;
        private string userID;
        private string receipt;
        private string productID;
        private string userData;
        [DataMember()]
        public InfiniteFlight.DataTypes.PlatformID PlatformID { set { } }
        [DataMember()]
        public string UserID { set { } }
        [DataMember()]
        public string Receipt { set { } }
        [DataMember()]
        public string ProductID { set { } }
        [DataMember()]
        public string UserData { set { } }
    }


    [DataContract()]
    public class PurchaseRegistrationResult {
        private PurchaseRegistrationResponseCode responseCode;
        [DataMember()]
        public PurchaseRegistrationResponseCode ResponseCode { set { } }
    }


    [DataContract()]
    public class PurchasesRegistrationRequest {
        private PurchaseInfo[] purchases;
        [DataMember()]
        public PurchaseInfo[] Purchases { set { } }
    }
    
    [DataContract()]
    public class ConfigurationKeyValuePair {
        private string key;
        private string value;
        [DataMember()]
        public string Key { get { return key; } set { key = value; } }
        /// <summary>
        /// The field is named value, so the setter must write this.value. A bare value there would
        /// be the incoming argument, and the field would never change.
        /// </summary>
        [DataMember()]
        public string Value { get { return this.value; } set { this.value = value; } }
    }
    

    [DataContract()]
    public class GlobalConfiguration {
        private ConfigurationKeyValuePair[] configuration;
        [DataMember()]
        public ConfigurationKeyValuePair[] Configuration { set { configuration = value; } }

        /// <summary>
        /// The address of the promotion image, the value of the PromotionImagePath key; null when
        /// there is none.
        /// </summary>
        public string PromotionImagePath
        {
            // Scans the pairs in order and returns the Value of the first one whose Key equals
            // "PromotionImagePath" by an ordinal, case-sensitive compare, so with duplicate keys
            // the earlier one wins. A null array, an empty array or no match gives null. A null
            // element before the match would throw NullReferenceException in the lambda.
            get { return configuration == null ? null : configuration.Where(c => c.Key == "PromotionImagePath").Select(c => c.Value).FirstOrDefault(); }
        }
    }


    public class ServerEntry {
        private string host;
        private int port;
        public string Host { set { } }
        public int Port { set { } }
    }
}
