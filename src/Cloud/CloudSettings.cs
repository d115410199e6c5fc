using System.Collections.Generic;

namespace Alvatec.InfiniteRunway.Cloud {
    /// <summary>
    /// Plain class with no DataContract, so it is not bound to the DataContractSerializer rules the
    /// other records use.
    /// </summary>
    public class CloudSettings {
        private string minVersion;
        private List<ServerEntry> servers;
        private SystemState atcServerStatus;
        private SystemState webserviceStatus;
        public string MinVersion { get { return minVersion; } set { minVersion = value; } }
        public List<ServerEntry> Servers { set { } }
        public SystemState ATCServerStatus { set { } }
        public SystemState WebserviceStatus { get { return webserviceStatus; } set { webserviceStatus = value; } }

        /// <summary>
        /// The user's subscription: a SubscriptionStatus value (none until one is bought), and
        /// the store receipt it was bought with.
        /// </summary>
        public int? Purchasestatus { get; set; }
        public string Purchaseinfo { get; set; }
    }
}
