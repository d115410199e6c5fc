using System;
using StoreKit;

namespace Alvatec.InfiniteRunway.Utils
{
    /// <summary>
    /// A purchase the store gives back, e.g. when the user signs in on another device.
    /// </summary>
    public class RestoreTransactionEventArgs : EventArgs
    {
        public RestoreTransactionEventArgs(SKPaymentTransaction transaction)
        {
            Transaction = transaction;
        }

        public SKPaymentTransaction Transaction { get; private set; }
    }
}
