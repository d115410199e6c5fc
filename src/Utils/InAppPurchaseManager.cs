/*
 * The base for the store managers. It holds the last product list and the events that report
 * synchronization, purchase, restore and failure. Its virtual operations do nothing until a
 * platform class overrides them, and subclasses raise the events through the protected On methods.
 */
using System;
using System.Collections.Generic;

namespace Alvatec.InfiniteRunway.Utils
{
	public class InAppPurchaseManager
	{
		/// <summary>
		/// Stays null until a platform manager stores a product list.
		/// </summary>
		protected List<Product> availableItems;

		protected List<Product> AvailableItems { get { return availableItems; } set { availableItems = value; } }

		/// <summary>
		/// The products the store last listed, none before it has answered.
		/// </summary>
		public List<Product> AvailableProducts { get { return availableItems ?? new List<Product>(); } }

		private bool isSystemReady;
		private bool canMakePayments;

		/// <summary>
		/// Each event starts with an empty delegate, so the On methods' null checks always pass and
		/// raising an event with no subscribers does nothing.
		/// </summary>
		public event EventHandler ProductsSychronizationComplete = delegate { };
		public event EventHandler ProductsSychronizationFailed = delegate { };
		public event EventHandler<TransactionCompleteEventArgs> ProductsPurchaseComplete = delegate { };
		public event EventHandler<RestoreTransactionEventArgs> ProductRestoreComplete = delegate { };
		public event EventHandler<TransactionFailedEventArgs> TransactionFailed = delegate { };
		public event EventHandler RestoreTransactionsCompleted = delegate { };
		public event EventHandler RestoreTransactionsFailed = delegate { };

		/// <summary>
		/// Plain stored flags that nothing here sets.
		/// </summary>
		public bool IsSystemReady { get { return isSystemReady; } set { isSystemReady = value; } }
		public bool CanMakePayments { get { return canMakePayments; } set { canMakePayments = value; } }

		protected void OnRestoreTransactionsCompleted(object sender, EventArgs e)
		{
			// Restore outcomes keep the sender and arguments given by the caller, while the other
			// On methods send this object.
			if (RestoreTransactionsCompleted != null)
			{
				RestoreTransactionsCompleted(sender, e);
			}
		}

		protected void OnRestoreTransactionsFailed(object sender, EventArgs e)
		{
			if (RestoreTransactionsFailed != null)
			{
				RestoreTransactionsFailed(sender, e);
			}
		}

		protected void OnTransactionFailed(TransactionFailedEventArgs e)
		{
			if (TransactionFailed != null)
			{
				TransactionFailed(this, e);
			}
		}

		protected void OnProductRestoreComplete(RestoreTransactionEventArgs e)
		{
			if (ProductRestoreComplete != null)
			{
				ProductRestoreComplete(this, e);
			}
		}

		protected void OnProductsPurchaseComplete(TransactionCompleteEventArgs e)
		{
			if (ProductsPurchaseComplete != null)
			{
				ProductsPurchaseComplete(this, e);
			}
		}

		protected void OnProductsSychronizationComplete()
		{
			if (ProductsSychronizationComplete != null)
			{
				ProductsSychronizationComplete(this, new EventArgs());
			}
		}

		public InAppPurchaseManager()
		{

		}

		public virtual void CheckForNetworkConnection()
		{

		}
		protected void OnProductsSychronizationFailed()
		{
			if (ProductsSychronizationFailed != null)
			{
				ProductsSychronizationFailed(this, new EventArgs());
			}
		}

		#region Android Billing

		/// <summary>
		/// Returns false here; only an override can report billing as ready.
		/// </summary>
		public virtual async System.Threading.Tasks.Task< Boolean > InitializeBillingAsync()
		{
            return false;
		}
		#endregion

		/// <summary>
		/// Platform overrides do the work; the base methods do nothing and raise no event.
		/// </summary>
		public virtual void SynchronizeProducts(IEnumerable<Guid> productIDs)
		{

		}

		public virtual void PurchaseProduct(Guid ID)
		{

		}

		public virtual void RestoreTransactions()
		{

		}
	}
}
