/*
 * Implements the store-purchase manager on iOS by driving an InAppPurchaseManagerWrapper and
 * re-raising its events through the base class's On methods. Product listings are cached in
 * availableItems whenever the wrapper reports them. Purchase and restore each refresh the receipt
 * first and start the StoreKit step only once that refresh completes. Every operation first checks
 * that apple.com is reachable and, if it is not, shows a connection error or raises a failure
 * event. RefreshReceiptHandler runs one receipt refresh request and reports its end through two
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using StoreKit;
using Alvatec.InfiniteRunway.Utils;
using System.Threading.Tasks;

namespace Alvatec.InfiniteRunway
{
    public class InAppPurchaseManagerIOS : InAppPurchaseManager
    {
		private InAppPurchaseManagerWrapper wrapper;

		public InAppPurchaseManagerIOS()
		{
			// These handlers stay subscribed for the manager's whole life; the store operations
			// below add one-shot handlers of their own on top.
			wrapper = new InAppPurchaseManagerWrapper();
			wrapper.ProductsDataReceived	+= HandleWrapperProductsDataReceived;
			wrapper.TransactionComplete		+= HandleWrapperTransactionComplete;		//buy
			wrapper.TransactionRestored		+= HandleWrapperTransactionRestored;		//restore
			wrapper.TransactionFailed		+= HandleWrapperTransactionFailed;
			wrapper.RestoreTransactionsFailed	+= HandleWrapperRestoreTransactionsFailed;	//restore
			wrapper.RestoreTransactionsCompleted += HandleWrapperRestoreTransactionsCompleted;
		}

		private void HandleWrapperRestoreTransactionsCompleted (object sender, EventArgs e)
		{
			OnRestoreTransactionsCompleted(sender, e);
		}

		private void HandleWrapperRestoreTransactionsFailed (object sender, EventArgs e)
		{
			OnRestoreTransactionsFailed(sender, e);
		}

		private void HandleWrapperTransactionFailed (object sender, TransactionFailedEventArgs e)
		{
			OnTransactionFailed(e);		
		}

		private void HandleWrapperTransactionRestored (object sender, Utils.RestoreTransactionEventArgs e)
		{
			OnProductRestoreComplete(e);
		}

		private void HandleWrapperTransactionComplete (object sender, TransactionCompleteEventArgs e)
		{
			OnProductsPurchaseComplete(e);
		}

		private void HandleWrapperProductsDataReceived (object sender, ProductsDataReceivedEventArgs e)
		{
			// Subscribed before the one-shot handler in SynchronizeProducts, this runs first, so
			// the list is in place when ProductsSychronizationComplete fires.
			availableItems = e.ReceivedData;
		}

		bool connectionErrorMessageShown = false;
		public override void CheckForNetworkConnection()
		{
            if (!Reachability.IsHostReachable("apple.com"))
			{
				// The message is shown once per manager; later failed checks stay silent.
				if (!connectionErrorMessageShown)
				{
					connectionErrorMessageShown = true;
					MessageBox.Show(Model.Administration.LocalizationManager.Locale ("message.connection_error"));
                }
			}
		}

		public override void SynchronizeProducts(IEnumerable<Guid> productIDs)
		{
			if (!Reachability.IsHostReachable("apple.com"))
			{
				OnProductsSychronizationFailed();
                return;
			}

			// The wrapper asks for every product name that Model.MyContentManager lists, so these
			// ids do not narrow the request.
			List<Guid> productArray = new List<Guid>();
			foreach (Guid item in productIDs)
			{
			    productArray.Add(item);
			}

            var tcs = new TaskCompletionSource<bool>();
            EventHandler<ProductsDataReceivedEventArgs> handler = null;
            EventHandler failHandler = null;

            // Both handlers are removed together, so whichever of success or failure comes first
            // ends the synchronization and the other is ignored.
            Action cleanup = () =>
            {
                wrapper.ProductsDataReceived -= handler;
                wrapper.ReceiptRefreshFailed -= failHandler;
            };

            handler = (s, e) =>
            {
                    tcs.TrySetResult(true);
                    cleanup();
                    OnProductsSychronizationComplete();
            };
            // ReceiptRefreshFailed is the failure signal, so a failing receipt refresh started by
            // a purchase or restore also ends a pending synchronization as failed.
            failHandler = (s, e) =>
            {
                tcs.TrySetResult(true);
                cleanup();
                OnProductsSychronizationFailed();
            };

            // The wrapper raises ProductsDataReceived only when the response holds at least one
            // product and does nothing while offline; in those cases neither handler runs and both
            // stay subscribed.
            wrapper.ProductsDataReceived += handler;
            wrapper.ReceiptRefreshFailed += failHandler;

            try
            {
                wrapper.RequestProductsData(productArray.ToArray());
            }
            catch(Exception ex)
            {
                tcs.TrySetResult(false);
                cleanup();
                OnProductsSychronizationFailed();
            }
		}

		public override void PurchaseProduct(Guid id)
		{
			if (!Reachability.IsHostReachable("apple.com"))
			{
                MessageBox.Show(Model.Administration.LocalizationManager.Locale("message.connection_error"));
                return;
			}

            availableItems = availableItems ?? new List<Product>();

            if (availableItems.Count == 0 && Reachability.IsHostReachable("apple.com"))
            {
                // The synchronization is only started, not awaited; if its products have not
                // arrived when the receipt refresh completes, wrapper.PurchaseProduct reports the
                // transaction as failed.
                SynchronizeProducts(new Guid[] { id });
            }

            var tcs = new TaskCompletionSource<bool>();

            EventHandler reqHandler = null;
            EventHandler reqErrHandler = null;
            Action cleanup = () =>
            {
                wrapper.ReceiptRefreshCompleted -= reqHandler;
                wrapper.ReceiptRefreshFailed -= reqErrHandler;
            };

            reqHandler = (s, e) => 
            {
                // The payment is queued only after a successful refresh; its outcome comes back
                // through TransactionComplete or TransactionFailed.
                wrapper.PurchaseProduct(id);
                cleanup();
            };
            reqErrHandler = (s, e) => 
            {
                OnTransactionFailed(new TransactionFailedEventArgs(id, Model.Administration.LocalizationManager.Locale("message.purchase_failed")));
                cleanup();
            };
            try
            {
                wrapper.ReceiptRefreshCompleted += reqHandler;
                wrapper.ReceiptRefreshFailed += reqErrHandler;

                // Each call makes the wrapper start a new refresh; the handlers above run once and
                // then remove themselves.
                wrapper.RefreshReceipt();
            }
            catch (Exception ex)
            {
                OnTransactionFailed(new TransactionFailedEventArgs(id, Model.Administration.LocalizationManager.Locale("message.purchase_failed")));
            }
		}

		public override void RestoreTransactions()
		{
			if (!Reachability.IsHostReachable("apple.com"))
			{
                MessageBox.Show(Model.Administration.LocalizationManager.Locale("message.connection_error"));
                return;
			}

            var tcs = new TaskCompletionSource<bool>();

            EventHandler reqHandler = null;
            EventHandler reqErrHandler = null;
            Action cleanup = () =>
            {
                wrapper.ReceiptRefreshCompleted -= reqHandler;
                wrapper.ReceiptRefreshFailed -= reqErrHandler;
            };

            reqHandler = (s, e) =>
            {
                // Restored products then arrive one by one through TransactionRestored, and the
                // end through RestoreTransactionsCompleted or RestoreTransactionsFailed.
                wrapper.RestoreTransactions();
                cleanup();
            };
            reqErrHandler = (s, e) =>
            {
                // The failure event is raised with a null sender and null arguments here.
                OnRestoreTransactionsFailed(null, null);
                cleanup();
            };
            try
            {
                wrapper.ReceiptRefreshCompleted += reqHandler;
                wrapper.ReceiptRefreshFailed += reqErrHandler;

                wrapper.RefreshReceipt();
            }
            catch (Exception ex)
            {
                OnRestoreTransactionsFailed(null, null);
            }
		}
	}

    /// <summary>
    /// Acts as its own request delegate, so StoreKit calls RequestFinished or RequestFailed on it;
    /// the running request is held in a field.
    /// </summary>
    public class RefreshReceiptHandler : SKRequestDelegate
    {
        public event EventHandler Completed = delegate { };
        public event EventHandler Error = delegate { };

        SKReceiptRefreshRequest request;

        public RefreshReceiptHandler()
        {

        }

        public void Start()
        {
            request = new SKReceiptRefreshRequest();
            request.Delegate = this;
            request.Start();
        }

        public override void RequestFailed(SKRequest request, Foundation.NSError error)
        {
            if (Error != null)
            {
                // Both events pass null arguments; the wrapper forwards them with fresh EventArgs.
                Error(this, null);
            }
        }

        public override void RequestFinished(SKRequest request)
        {
            if (Completed != null)
            {
                Completed(this, null);
            }
        }
    }
}
