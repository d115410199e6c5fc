// Stand-in for the App Store (Xamarin.iOS StoreKit): only the members the program calls. This
// store has no catalogue and takes no money: every product asked for comes back invalid, and every
// payment ends Failed (unpaid). No payment completes, so purchase and subscription checks stay in
// force; only a test's own call (SKPaymentQueue.PayNext) has the next payment of a product paid.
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

        public NSLocale PriceLocale { get; internal set; }
    }

    public enum SKError
    {
        Unknown,
        ClientInvalid,
        PaymentCancelled,
    }

    public class SKRequestErrorEventArgs : EventArgs
    {
        public NSError Error { get; internal set; }
    }

    public abstract class SKRequestDelegate
    {
        public virtual void RequestFailed(SKRequest request, NSError error)
        {
        }

        public virtual void RequestFinished(SKRequest request)
        {
        }
    }

    public abstract class SKRequest
    {
        public event EventHandler<SKRequestErrorEventArgs> RequestFailed;

        public abstract void Start();
    }

    /// <summary>
    /// Has the store renew the app's receipt: this store's receipt is its own list of paid
    /// transactions, always at hand, so the request finishes.
    /// </summary>
    public class SKReceiptRefreshRequest : SKRequest
    {
        public SKRequestDelegate Delegate { get; set; }

        public override void Start()
        {
            Delegate?.RequestFinished(this);
        }
    }

    public class SKProductsResponse
    {
        public SKProduct[] Products { get; internal set; }

        public string[] InvalidProducts { get; internal set; }
    }

    public abstract class SKProductsRequestDelegate : SKRequestDelegate
    {
        public abstract void ReceivedResponse(SKProductsRequest request, SKProductsResponse response);
    }

    public class SKProductsRequest : SKRequest
    {
        readonly string[] identifiers;

        public SKProductsRequest(NSSet productIdentifiers)
        {
            identifiers = productIdentifiers.ToArray<string>();
        }

        public SKProductsRequestDelegate Delegate { get; set; }

        /// <summary>Asks the store for the products: it knows none of them.</summary>
        public override void Start()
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

    public static class SKMutablePayment
    {
        public static SKPayment PaymentWithProduct(SKProduct product)
        {
            return SKPayment.CreateFrom(product.ProductIdentifier);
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

        /// <summary>For a restored transaction, the purchase it gives back.</summary>
        public SKPaymentTransaction OriginalTransaction { get; internal set; }

        /// <summary>The store's receipt; only a purchased transaction has one.</summary>
        public NSData TransactionReceipt { get; internal set; }
    }

    public abstract class SKPaymentTransactionObserver
    {
        public abstract void UpdatedTransactions(SKPaymentQueue queue, SKPaymentTransaction[] transactions);

        public virtual void PaymentQueueRestoreCompletedTransactionsFinished(SKPaymentQueue queue)
        {
        }

        public virtual void RestoreCompletedTransactionsFailedWithError(SKPaymentQueue queue, NSError error)
        {
        }
    }

    public class SKPaymentQueue
    {
        readonly List<SKPaymentTransactionObserver> observers = new List<SKPaymentTransactionObserver>();
        readonly List<SKPaymentTransaction> transactions = new List<SKPaymentTransaction>();
        /// <summary>The purchases paid for, which a restore gives back.</summary>
        readonly List<SKPaymentTransaction> paid = new List<SKPaymentTransaction>();
        readonly HashSet<string> payNext = new HashSet<string>();

        public static SKPaymentQueue DefaultQueue { get; } = new SKPaymentQueue();

        /// <summary>The device lets its user pay; the payments themselves end unpaid.</summary>
        public static bool CanMakePayments { get { return true; } }

        /// <summary>
        /// Test hook, for a test's own call only: the next payment of this product is paid, and
        /// ends Purchased with a receipt naming the product and the transaction.
        /// </summary>
        public void PayNext(string productIdentifier)
        {
            payNext.Add(productIdentifier);
        }

        /// <summary>Test hook: forgets the paid purchases and the payments set to be paid.</summary>
        public void Reset()
        {
            paid.Clear();
            payNext.Clear();
            transactions.Clear();
        }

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

        /// <summary>
        /// Takes a payment: unless a test has set it to be paid, it is not, and the transaction ends
        /// Failed.
        /// </summary>
        public void AddPayment(SKPayment payment)
        {
            var transaction = new SKPaymentTransaction
            {
                Payment = payment,
                TransactionIdentifier = Guid.NewGuid().ToString(),
                TransactionDate = DateTime.UtcNow,
                TransactionState = payNext.Remove(payment.ProductIdentifier) ? SKPaymentTransactionState.Purchased : SKPaymentTransactionState.Failed,
            };
            if (transaction.TransactionState == SKPaymentTransactionState.Purchased)
            {
                transaction.TransactionReceipt = Receipt(transaction);
                paid.Add(transaction);
            }
            transactions.Add(transaction);
            foreach (var observer in observers.ToArray())
                observer.UpdatedTransactions(this, new[] { transaction });
        }

        /// <summary>
        /// Gives back the purchases paid for before, each as a Restored transaction, then tells the
        /// observers the restore is done.
        /// </summary>
        public void RestoreCompletedTransactions()
        {
            foreach (var original in paid.ToArray())
            {
                var transaction = new SKPaymentTransaction
                {
                    Payment = original.Payment,
                    TransactionIdentifier = Guid.NewGuid().ToString(),
                    TransactionDate = DateTime.UtcNow,
                    TransactionState = SKPaymentTransactionState.Restored,
                    TransactionReceipt = original.TransactionReceipt,
                    OriginalTransaction = original,
                };
                transactions.Add(transaction);
                foreach (var observer in observers.ToArray())
                    observer.UpdatedTransactions(this, new[] { transaction });
            }
            foreach (var observer in observers.ToArray())
                observer.PaymentQueueRestoreCompletedTransactionsFinished(this);
        }

        /// <summary>This store's receipt: the product and the transaction, as JSON text.</summary>
        static NSData Receipt(SKPaymentTransaction transaction)
        {
            return new NSData(System.Text.Encoding.UTF8.GetBytes(string.Format("{{\"ProductIdentifier\":\"{0}\",\"TransactionIdentifier\":\"{1}\",\"PurchaseDate\":\"{2:o}\"}}",
                transaction.Payment.ProductIdentifier, transaction.TransactionIdentifier, transaction.TransactionDate)));
        }

        public void FinishTransaction(SKPaymentTransaction transaction)
        {
            transactions.Remove(transaction);
        }
    }
}
