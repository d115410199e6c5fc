/*
 * Talks to StoreKit: it fetches the product list, queues payments and restores, refreshes the
 * receipt and raises plain events for each outcome. MySKPaymentObserver, added to the default
 * payment queue when products are requested, sends every transaction update back to
 * CompleteTransaction, RestoreTransaction or FailedTransaction. Those map the store's product
 * identifier to a local Guid through Model.MyContentManager and ignore identifiers with no match.
 * The fetched SKProduct array is the only source PurchaseProduct buys from, so products must
 * arrive before a purchase. Reachability answers whether a host can be reached at the moment of
 * the call.
 */
using UIKit;
using StoreKit;
using Foundation;
using Alvatec.InfiniteRunway.Utils;
using System;
using System.Collections.Generic;

namespace Alvatec.InfiniteRunway
{
	public class InAppPurchaseManagerWrapper : SKProductsRequestDelegate
	{
		public static string InAppPurchaseManagerTransactionFailedNotification = "InAppPurchaseManagerTransactionFailedNotification";
		public static string InAppPurchaseManagerTransactionSucceededNotification = "InAppPurchaseManagerTransactionSucceededNotification";
		public static string InAppPurchaseManagerProductsFetchedNotification = "InAppPurchaseManagerProductsFetchedNotification";

		private SKProductsRequest productsRequest;

		/// <summary>
		/// Each event starts with an empty delegate, so raising it with no subscriber does nothing.
		/// </summary>
		public event EventHandler<ProductsDataReceivedEventArgs> ProductsDataReceived = delegate { };
		public event EventHandler<TransactionCompleteEventArgs> TransactionComplete = delegate { };
		public event EventHandler<RestoreTransactionEventArgs> TransactionRestored = delegate { };
		public event EventHandler<TransactionFailedEventArgs> TransactionFailed = delegate { };

		public event EventHandler ReceiptRefreshCompleted = delegate { };
        public event EventHandler ReceiptRefreshFailed = delegate { };

		public event EventHandler RestoreTransactionsCompleted = delegate { };
		public event EventHandler RestoreTransactionsFailed = delegate { };

		private MySKPaymentObserver theObserver;
		private SKProduct[] products;
		private RefreshReceiptHandler receiptRefresh;

		#region Constructors

		public InAppPurchaseManagerWrapper()
		{
			this.theObserver = new MySKPaymentObserver (this);			
		}
		#endregion

		#region Public Methods

		public void RequestProductsData(Guid[] guids)
		{
            // Offline this does nothing and raises no event, so anyone waiting on
            // ProductsDataReceived gets no answer.
            if (Reachability.InternetConnectionStatus() != NetworkStatus.NotReachable)
			{
                var request = SKPaymentQueue.DefaultQueue;
                // The observer is added on every request; purchases and restores report only
                // through it.
                request.AddTransactionObserver(theObserver);

                // The request names every product that Model.MyContentManager lists; the guids
                // argument is not read.
                this.productsRequest = new SKProductsRequest(new NSSet(Model.MyContentManager.InAppPurchaseProductNames));
                this.productsRequest.Delegate = this;
                this.productsRequest.Start();
                this.productsRequest.RequestFailed += HandleProductsRequestRequestFailed;
			}
		}

		void HandleProductsRequestRequestFailed (object sender, SKRequestErrorEventArgs e)
		{
			// One error description is ignored; any other is reported as a failed transaction with
			// Guid.Empty as the product.
			if (e.Error.LocalizedDescription != "Cannot connect to iTunes Store")
            {
                OnTransactionFailed(new TransactionFailedEventArgs(Guid.Empty, e.Error.LocalizedDescription));
            }
		}


	
		public override void RequestFailed(SKRequest request, Foundation.NSError error)
		{
			// A cancelled payment shows no alert.
			if (error.Code == (int)SKError.PaymentCancelled)
			{
				return;
			}

			var alert = new UIAlertView(
			Model.Administration.LocalizationManager.Locale("error.itune"),
			Model.Administration.LocalizationManager.Locale("error.itune_order")
			+ Environment.NewLine+"Error: "+error.Code + " " + error.LocalizedFailureReason
			+ Environment.NewLine+ "\'"+ error.LocalizedDescription+ "\'",
			cancelTitle:Model.Administration.LocalizationManager.Locale("button.close"));
			alert.Show();
		}

		private void ProcessProducts()
		{
			// An empty product list raises nothing, while products that map to no local Guid are
			// skipped, so the list that is sent may still be empty.
			if (this.products.Length > 0)
			{
			if (ProductsDataReceived != null)
			{
			List<Product> productData = new List<Product>();
			foreach (var product in this.products)
			{
			SKProduct skProduct = product as SKProduct;
			if (skProduct != null)
			{
				Guid id = Model.MyContentManager.GetLocalIDFromOfficialName(skProduct.ProductIdentifier);
						if (id != Guid.Empty)
						{
							var productItem = new Product
								(Model.MyContentManager.GetPriceByID(id));
							productItem.OfficialName = skProduct.ProductIdentifier;
							if (skProduct.PriceLocale != null) {
									productItem.OfficialPrice = skProduct.PriceLocale.CurrencySymbol + skProduct.Price;
							}
							productData.Add(productItem);
						}
					}
				}
				ProductsDataReceived(this, new ProductsDataReceivedEventArgs(productData));
				}
			}
		}
		#region SKProductsRequestDelegate

		public override void ReceivedResponse(SKProductsRequest request, SKProductsResponse response)
		{
			if (response == null)
			{
				// A missing response counts as no products, which ProcessProducts ignores.
				this.products = new SKProduct[0];
			}
			else
			{
				// This array replaces the previous one and is what PurchaseProduct searches.
				this.products = response.Products;
			}
			ProcessProducts();
		}
		#endregion
		#endregion Public Methods

		#region Public Properties

		public bool CanMakePayments
		{
			get
			{
				// Reads whether this device may make payments at all; the base class's
				// CanMakePayments is a separate stored flag.
				return SKPaymentQueue.CanMakePayments;
			}
		}
		#endregion

		#region Protected Methods

		public void PurchaseProduct(Guid id)
		{
			SKProduct product = null;
			// Before any product response the search finds nothing and the purchase fails at once.
			if (this.products != null)
			{
				foreach (var item in this.products)
				{
					// Each store identifier is mapped to a local Guid and compared, and the first
					// match wins.
					if (Model.MyContentManager.GetLocalIDFromOfficialName(item.ProductIdentifier) == id)
					{
						product = item;
						break;
					}
				}
			}

			if (product == null)
			{
				TransactionFailed(this, new TransactionFailedEventArgs(id, Model.Administration.LocalizationManager.Locale("error.transactFail")));
				return;
			}
				
			try
			{
                // The payment's result arrives later through
                // MySKPaymentObserver.UpdatedTransactions, not from this call.
                var payment = SKMutablePayment.PaymentWithProduct (product);
                SKPaymentQueue.DefaultQueue.AddPayment(payment);
			}
			catch (ObjectDisposedException ex)
			{
				// After an ObjectDisposedException the payment is built and queued once more; a
				// second such exception is dropped and raises no event.
				try
				{
					// Start a new request
                    var payment = SKMutablePayment.PaymentWithProduct (product);
					SKPaymentQueue.DefaultQueue.AddPayment(payment);
				}
				catch (ObjectDisposedException ex2)
				{					
				}			
			}        
		}
        
		public void RestoreTransactions()
		{
			try
			{
                // The outcome arrives on the observer, which calls OnRestoreTransactionsCompleted
                // or OnRestoreTransactionsFailed.
                SKPaymentQueue.DefaultQueue.RestoreCompletedTransactions();
            }
            catch (ObjectDisposedException ex)
			{	
				OnRestoreTransactionsFailed(); 
			}
		}
		#endregion Protected Methods

		#region Public Methods

		public void FinishTransaction(SKPaymentTransaction transaction)
		{
			// Finish the transaction
			SKPaymentQueue.DefaultQueue.FinishTransaction(transaction);
		}

		public void CompleteTransaction(SKPaymentTransaction transaction)
		{
			var id = Model.MyContentManager.GetLocalIDFromOfficialName(transaction.Payment.ProductIdentifier);
			// A product with no local match is ignored and raises nothing.
			if (id != Guid.Empty)
			{
				VerifyTransaction(id, transaction.TransactionReceipt);
			}
		}

		private void VerifyTransaction(Guid id, Foundation.NSData transactionReceipt)
        {
            // TransactionComplete is raised with the id alone; the receipt takes no part in it.
            TransactionComplete(this, new TransactionCompleteEventArgs(id));
        }

		internal void RefreshReceipt()
		{
			// Each call creates a new handler and drops the wrapper's reference to the previous
			// one, whose events stay wired to this wrapper.
			receiptRefresh = new RefreshReceiptHandler();

			this.receiptRefresh.Completed += receiptRefresh_Completed;
			this.receiptRefresh.Error += receiptRefresh_Error;

			receiptRefresh.Start();
        }

        void receiptRefresh_Completed(object sender, EventArgs e)
        {
            EventHandler handler = ReceiptRefreshCompleted;
            if (handler != null)
            {
                // The event is re-raised with this wrapper as sender, so the manager's one-shot
                // handlers see this object.
                handler(this, new EventArgs());
            }
        }

        void receiptRefresh_Error(object sender, EventArgs e)
        {
            EventHandler handler = ReceiptRefreshFailed;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

		public void RestoreTransaction(SKPaymentTransaction transaction)
		{
			// A restore carries the product identifier on its original transaction.
			var id = Model.MyContentManager.GetLocalIDFromOfficialName(transaction.OriginalTransaction.Payment.ProductIdentifier);
			if (id != Guid.Empty)
			{
				if (TransactionRestored != null)
				{
					TransactionRestored(this, new RestoreTransactionEventArgs(transaction));
				}
			}
		}

		internal void OnRestoreTransactionsFailed()
		{
            if (RestoreTransactionsFailed != null)
			{
				// Raised with null arguments, which the iOS manager passes on unchanged.
				RestoreTransactionsFailed(this, null);
			}	
		}
		#endregion

		#region Protected Fields

		internal void OnRestoreTransactionsCompleted()
		{
			if (RestoreTransactionsCompleted != null)
			{
				RestoreTransactionsCompleted(this, null);
			}
		}
		#endregion

		public void FailedTransaction(SKPaymentTransaction transaction)
		{
			// A payment of a product not sold here is another purchaser's to report.
			var id = Model.MyContentManager.GetLocalIDFromOfficialName(transaction.Payment.ProductIdentifier);
			if (id == Guid.Empty)
			{
				return;
			}

			// notify the user the transaction failed
			string msg = Model.Administration.LocalizationManager.Locale("error.transactFail");
			// The alert is shown here, before any listener of TransactionFailed runs.
			UIAlertView cancelMessage = new UIAlertView
				(
				Model.Administration.LocalizationManager.Locale("error.transact"),
				msg,
				cancelTitle: Model.Administration.LocalizationManager.Locale("button.ok"));
			cancelMessage.Show();

			TransactionFailed(this, new TransactionFailedEventArgs(id, msg));
		}

		private void OnTransactionFailed(TransactionFailedEventArgs e)
		{
			TransactionFailed(this, e);
		}
	}
	/// <summary>
	/// Receives StoreKit queue callbacks and passes each one to the wrapper given at construction.
	/// </summary>
	public class MySKPaymentObserver : SKPaymentTransactionObserver
	{
		InAppPurchaseManagerWrapper manager;

		public MySKPaymentObserver(InAppPurchaseManagerWrapper manager) : base()
		{
			this.manager = manager;
		}

        public override void RestoreCompletedTransactionsFailedWithError(SKPaymentQueue queue, Foundation.NSError error)
        {
            // Restore is done here
            manager.OnRestoreTransactionsFailed();
        }

        public override void PaymentQueueRestoreCompletedTransactionsFinished(SKPaymentQueue queue)
        {
            // Restore is done here
            manager.OnRestoreTransactionsCompleted();
        }

		public override void UpdatedTransactions(SKPaymentQueue queue, SKPaymentTransaction[] transactions)
		{		
			foreach (var transaction in transactions)
			{
				// Any state other than the three below, such as purchasing, falls through the
				// switch and is ignored.
				switch (transaction.TransactionState)
				{
				case SKPaymentTransactionState.Purchased:
						// Validate the transaction, give them the in app product
					manager.CompleteTransaction(transaction);
					break;
				case SKPaymentTransactionState.Restored:
						//Validate the transaction, give them the in app product
					manager.RestoreTransaction(transaction);
					break;
				case SKPaymentTransactionState.Failed:
					manager.FailedTransaction (transaction);
					break;
				}
			}
		}
	}
}

namespace Alvatec.InfiniteRunway.Utils
{
    /// <summary>
    /// Answers reachability by probing a host on demand and also declares a change event.
    /// </summary>
    public static class Reachability
    {
        /// <summary>
        /// The host that InternetConnectionStatus probes.
        /// </summary>
        public static string HostName = "www.apple.com";

        static SystemConfiguration.NetworkReachability adHocWiFiNetworkReachability;
        static SystemConfiguration.NetworkReachability defaultRouteReachability;
        static SystemConfiguration.NetworkReachability remoteHostReachability;

        public static event EventHandler ReachabilityChanged;

        /// <summary>
        /// Whether the host can be reached from here now.
        /// </summary>
        public static bool IsHostReachable(string host)
        {
            // A null or empty name counts as unreachable.
            if (string.IsNullOrEmpty(host))
            {
                return false;
            }
            SystemConfiguration.NetworkReachabilityFlags flags;
            // A new probe is created on each call and only its Reachable flag is read; a failed
            // flag lookup counts as unreachable.
            return new SystemConfiguration.NetworkReachability(host).TryGetFlags(out flags) && (flags & SystemConfiguration.NetworkReachabilityFlags.Reachable) != 0;
        }

        /// <summary>
        /// How the device reaches the internet: the way to HostName.
        /// </summary>
        public static NetworkStatus InternetConnectionStatus()
        {
            // Any reachable route is reported as ReachableViaWiFiNetwork; there is no separate
            // result for other connections.
            return IsHostReachable(HostName) ? NetworkStatus.ReachableViaWiFiNetwork : NetworkStatus.NotReachable;
        }

        static void OnChange(SystemConfiguration.NetworkReachabilityFlags flags)
        {
            var h = ReachabilityChanged;
            if (h != null)
            {
                // Raised with a null sender; the flags are not passed on.
                h(null, EventArgs.Empty);
            }
        }
    }
}
