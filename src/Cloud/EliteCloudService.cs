using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using StoreKit;

namespace Alvatec.InfiniteRunway.Cloud
{
    /// <summary>
    /// The Elite membership: bought from the store, and valid once the cloud service has checked
    /// the purchase.
    /// </summary>
    public static class EliteCloudService
    {
        /// <summary>
        /// Asks the store for a payment of the membership product with this identifier.
        /// </summary>
        public static void PurchaseItem(string productIdentifier)
        {
            SKPaymentQueue.DefaultQueue.AddPayment(SKPayment.CreateFrom(productIdentifier));
        }

        /// <summary>
        /// Has the service check the user's purchase, the membership the store was last paid for:
        /// whether it is valid, with its receipt. The store's transaction is then done with.
        /// </summary>
        public static async Task<PurchaseValidation> ValidatePurchase()
        {
            SKPaymentTransaction transaction = SKPaymentQueue.DefaultQueue.Transactions.LastOrDefault(t => t.TransactionState == SKPaymentTransactionState.Purchased
                && Model.MyContentManager.GetLocalIDFromOfficialName(t.Payment.ProductIdentifier) != Guid.Empty);
            var body = new JObject { ["Receipt"] = transaction == null ? null : transaction.GetReceipt() };
            JToken validation = await InfiniteFlightCloudService.MobileService.InvokeApiAsync("ValidatePurchase", body, HttpMethod.Post, null);
            if (transaction != null)
                SKPaymentQueue.DefaultQueue.FinishTransaction(transaction);
            return validation.ToObject<PurchaseValidation>();
        }
    }

    public class PurchaseValidation
    {
        public bool Result { get; set; }
        public string Receipt { get; set; }
    }
}
