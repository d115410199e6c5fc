/*
 * Gives Strings the aircraft store's texts: the buy and download captions, the progress and
 * failure messages of a purchase, and the dialog buttons.
 */
namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string Aircraft = "Aircraft";
        public static string Buy = "Buy";
        public static string Download = "Download";
        /// <summary>
        /// DownloadQuestion needs one argument: with "X" it gives "Download X now?".
        /// </summary>
        public static string DownloadQuestion = "Download {0} now?";
        public static string Purchasing = "Purchasing...";
        /// <summary>
        /// PurchaseFailed and message_purchase_failed hold the same sentence but are separate
        /// fields.
        /// </summary>
        public static string PurchaseFailed = "The purchase did not go through.";
        public static string error_transact = "Purchase failed";
        public static string error_transactFail = "The purchase could not be completed.";
        public static string error_itune = "Store error";
        public static string error_itune_order = "The store could not take the order.";
        public static string message_connection_error = "The store cannot be reached. Check the network connection and try again.";
        public static string message_purchase_failed = "The purchase did not go through.";
        public static string button_ok = "OK";
        public static string button_close = "Close";
    }
}
