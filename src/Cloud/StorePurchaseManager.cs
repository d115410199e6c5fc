using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Alvatec.InfiniteRunway.Core.Utils;
using Foundation;
using InfiniteFlight.DataTypes;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StoreKit;

namespace Alvatec.InfiniteRunway.Cloud
{
    /// <summary>
    /// The store's products by identifier.
    /// </summary>
    public class ProductMap : Dictionary<string, ProductEntry>
    {
        /// <summary>
        /// The entry of a product, or null when there is none.
        /// </summary>
        public ProductEntry TryGet(string identifier)
        {
            ProductEntry entry;
            return identifier != null && TryGetValue(identifier, out entry) ? entry : null;
        }
    }

    /// <summary>
    /// One product of the store (Value) with its details by name: ProductIdentifier and Price,
    /// and Coins or Credits for the packs that carry them.
    /// </summary>
    public class ProductEntry : Dictionary<string, object>
    {
        public SKProduct Value { get; set; }

        public object Get(string name)
        {
            object value;
            return TryGetValue(name, out value) ? value : null;
        }
    }

    /// <summary>
    /// The answer of the service to a purchase sent to it.
    /// </summary>
    public class PurchaseResponse
    {
        public enum ResultCode
        {
            ValidationSucceeded,
            IncompleteProfile,
        }

        public ResultCode PurchaseResult { get; set; }

        /// <summary>
        /// The answer to a purchase registration: a PurchaseRegistrationResponseCode's number.
        /// </summary>
        public int Code { get; set; }
    }

    /// <summary>
    /// Keeps what the store and the service last said about the products in the settings store.
    /// </summary>
    public static class StoreManager
    {
        /// <summary>
        /// The identifiers of the products the service sells.
        /// </summary>
        public static void SaveIdentifiers(string[] identifiers)
        {
            Settings.AddSetting("StoreIdentifiers", string.Join(" ", identifiers));
            Settings.Save();
        }

        public static string[] Identifiers
        {
            get { return Settings.Get("StoreIdentifiers", "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries); }
        }

        public static void SavePriceArray(ProductMap products)
        {
            Settings.AddSetting("StorePrices", JsonConvert.SerializeObject(products.ToDictionary(p => p.Key, p => p.Value.Get("Price"))));
            Settings.Save();
        }

        /// <summary>
        /// Whether the service checks a purchase of the product: it does for the products it sells.
        /// </summary>
        public static bool ValidateItem(SKProduct product)
        {
            return Identifiers.Contains(product.ProductIdentifier);
        }
    }

    public class StorePurchaseEventArgs : EventArgs
    {
        public SKPaymentTransaction Transaction { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// Buys game items from the App Store and builds the purchases the game's mobile service
    /// credits to the user.
    /// </summary>
    public class StorePurchaseManager : SKPaymentTransactionObserver
    {
        readonly MobileServiceClient client;
        string productBeingPurchased;

        public StorePurchaseManager(MobileServiceClient client, AuthProvider provider, Guid sessionID)
        {
            this.client = client;
        }

        public event EventHandler<StorePurchaseEventArgs> PurchaseSucceeded;
        public event EventHandler<StorePurchaseEventArgs> PurchaseFailed;

        /// <summary>
        /// Asks the store for the products and waits for its answer; the products it does not
        /// know are left out.
        /// </summary>
        public ProductMap GetProductMap(string[] identifiers)
        {
            var answer = new ProductsAnswer();
            new SKProductsRequest(new NSSet(identifiers)) { Delegate = answer }.Start();
            answer.Received.Wait(TimeSpan.FromSeconds(30));
            var map = new ProductMap();
            foreach (var product in answer.Products)
            {
                map[product.ProductIdentifier] = new ProductEntry { Value = product, ["ProductIdentifier"] = product.ProductIdentifier, ["Price"] = product.Price };
            }
            return map;
        }

        /// <summary>
        /// Pays for a game item in the store; PurchaseSucceeded or PurchaseFailed tells how it ended.
        /// </summary>
        public void PurchaseGameItem(Guid gameItemID)
        {
            productBeingPurchased = gameItemID.ToString();
            SKPaymentQueue.DefaultQueue.AddTransactionObserver(this);
            SKPaymentQueue.DefaultQueue.AddPayment(SKPayment.CreateFrom(productBeingPurchased));
        }

        /// <summary>
        /// The purchase to send to the service: the game item with the store's receipt for it.
        /// </summary>
        public Task<PurchaseGameItemRequest> Purchase(Guid gameItemID, string storeReceipt)
        {
            return Task.FromResult(new PurchaseGameItemRequest { GameItemID = gameItemID, StoreReceipt = storeReceipt });
        }

        /// <summary>
        /// Sends a purchase the store gave back to the service, which credits it again.
        /// </summary>
        public async Task ConfirmTransaction(SKPaymentTransaction transaction)
        {
            var purchase = await Purchase(new Guid(transaction.Payment.ProductIdentifier), transaction.GetReceipt());
            await client.InvokeApiAsync("PurchaseItem", JToken.FromObject(purchase), HttpMethod.Post, null);
        }

        public override void UpdatedTransactions(SKPaymentQueue queue, SKPaymentTransaction[] transactions)
        {
            foreach (var transaction in transactions.Where(t => t.Payment.ProductIdentifier == productBeingPurchased))
            {
                var args = new StorePurchaseEventArgs { Transaction = transaction };
                switch (transaction.TransactionState)
                {
                    case SKPaymentTransactionState.Purchased:
                        queue.RemoveTransactionObserver(this);
                        PurchaseSucceeded?.Invoke(this, args);
                        queue.FinishTransaction(transaction);
                        break;
                    case SKPaymentTransactionState.Failed:
                        queue.RemoveTransactionObserver(this);
                        args.Message = "The store did not take the payment for " + productBeingPurchased;
                        PurchaseFailed?.Invoke(this, args);
                        queue.FinishTransaction(transaction);
                        break;
                }
            }
        }

        class ProductsAnswer : SKProductsRequestDelegate
        {
            public readonly ManualResetEventSlim Received = new ManualResetEventSlim();
            public SKProduct[] Products = new SKProduct[0];

            public override void ReceivedResponse(SKProductsRequest request, SKProductsResponse response)
            {
                Products = response.Products;
                Received.Set();
            }
        }
    }
}
