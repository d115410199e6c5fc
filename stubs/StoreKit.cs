// Stand-in for the App Store (Xamarin.iOS StoreKit): only the members the program calls. This
// store has no catalogue and takes no money: every product asked for comes back invalid, and every
// payment ends Failed (unpaid). No payment ever completes, so purchase and subscription checks
// stay in force.
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;

namespace StoreKit
{
    public class SKProduct
    {
        public string ProductIdentifier { get; internal set; }

        public decimal Price { get; internal set; }
    }

    public class SKProductsResponse
    {
        public SKProduct[] Products { get; internal set; }

        public string[] InvalidProducts { get; internal set; }
    }

    public abstract class SKProductsRequestDelegate
    {
        public abstract void ReceivedResponse(SKProductsRequest request, SKProductsResponse response);
    }

    public class SKProductsRequest
    {
        readonly string[] identifiers;

        public SKProductsRequest(NSSet productIdentifiers)
        {
            identifiers = productIdentifiers.ToArray<string>();
        }

        public SKProductsRequestDelegate Delegate { get; set; }

        /// <summary>Asks the store for the products: it knows none of them.</summary>
        public void Start()
        {
            Delegate.ReceivedResponse(this, new SKProductsResponse { Products = new SKProduct[0], InvalidProducts = identifiers });
        }
    }

    public class SKPayment
    {
        public string ProductIdentifier { get; private set; }

        public static SKPayment CreateFrom(string productIdentifier)
        {
            return new SKPayment { ProductIdentifier = productIdentifier };
        }
    }

    public enum SKPaymentTransactionState
    {
        Purchasing,
        Purchased,
        Failed,
        Restored,
        Deferred,
    }

    public class SKPaymentTransaction
    {
        public SKPayment Payment { get; internal set; }

        public string TransactionIdentifier { get; internal set; }

        public DateTime TransactionDate { get; internal set; }

        public SKPaymentTransactionState TransactionState { get; internal set; }

        /// <summary>The store's receipt; only a purchased transaction has one.</summary>
        public NSData TransactionReceipt { get; internal set; }
    }

    public abstract class SKPaymentTransactionObserver
    {
        public abstract void UpdatedTransactions(SKPaymentQueue queue, SKPaymentTransaction[] transactions);

        public virtual void PaymentQueueRestoreCompletedTransactionsFinished(SKPaymentQueue queue)
        {
        }
    }

    public class SKPaymentQueue
    {
        readonly List<SKPaymentTransactionObserver> observers = new List<SKPaymentTransactionObserver>();
        readonly List<SKPaymentTransaction> transactions = new List<SKPaymentTransaction>();

        public static SKPaymentQueue DefaultQueue { get; } = new SKPaymentQueue();

        /// <summary>The transactions not yet finished.</summary>
        public SKPaymentTransaction[] Transactions { get { return transactions.ToArray(); } }

        public void AddTransactionObserver(SKPaymentTransactionObserver observer)
        {
            observers.Add(observer);
        }

        public void RemoveTransactionObserver(SKPaymentTransactionObserver observer)
        {
            observers.Remove(observer);
        }

        /// <summary>Takes a payment: it is never paid, so the transaction ends Failed.</summary>
        public void AddPayment(SKPayment payment)
        {
            var transaction = new SKPaymentTransaction
            {
                Payment = payment,
                TransactionIdentifier = Guid.NewGuid().ToString(),
                TransactionDate = DateTime.UtcNow,
                TransactionState = SKPaymentTransactionState.Failed,
            };
            transactions.Add(transaction);
            foreach (var observer in observers.ToArray())
                observer.UpdatedTransactions(this, new[] { transaction });
        }

        /// <summary>
        /// Gives back the purchases paid for before, then tells the observers the restore is done:
        /// this store was never paid, so there are none to give back.
        /// </summary>
        public void RestoreCompletedTransactions()
        {
            foreach (var observer in observers.ToArray())
                observer.PaymentQueueRestoreCompletedTransactionsFinished(this);
        }

        public void FinishTransaction(SKPaymentTransaction transaction)
        {
            transactions.Remove(transaction);
        }
    }
}
