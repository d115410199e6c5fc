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
        /// Has the service check the user's purchase: whether it is valid, with its receipt.
        /// </summary>
        public static async Task<PurchaseValidation> ValidatePurchase()
        {
            JToken validation = await InfiniteFlightCloudService.MobileService.InvokeApiAsync("ValidatePurchase", HttpMethod.Post, null);
            return validation.ToObject<PurchaseValidation>();
        }
    }

    public class PurchaseValidation
    {
        public bool Result { get; set; }
        public string Receipt { get; set; }
    }
}
