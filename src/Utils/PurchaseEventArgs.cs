using System;
using System.Collections.Generic;

namespace Alvatec.InfiniteRunway.Utils
{
    /// <summary>
    /// A purchase the store has completed: the game's ID of the product.
    /// </summary>
    public class TransactionCompleteEventArgs : EventArgs
    {
        public TransactionCompleteEventArgs(Guid id)
        {
            ID = id;
        }

        public Guid ID { get; private set; }
    }

    /// <summary>
    /// A purchase that did not go through: the game's ID of the product and why.
    /// </summary>
    public class TransactionFailedEventArgs : EventArgs
    {
        public TransactionFailedEventArgs(Guid id, string message)
        {
            ID = id;
            Message = message;
        }

        public Guid ID { get; private set; }

        public string Message { get; private set; }
    }

    /// <summary>
    /// The products the store sells, with their prices.
    /// </summary>
    public class ProductsDataReceivedEventArgs : EventArgs
    {
        public ProductsDataReceivedEventArgs(List<Product> receivedData)
        {
            ReceivedData = receivedData;
        }

        public List<Product> ReceivedData { get; private set; }
    }

    /// <summary>
    /// The in-app purchase manager of the platform, which the cloud service starts.
    /// </summary>
    public static class PurchaseManager
    {
        public static InAppPurchaseManager CurrentManager { get; set; }
    }
}
