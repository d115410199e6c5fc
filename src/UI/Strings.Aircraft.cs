namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string Aircraft = "Aircraft";
        public static string Buy = "Buy";
        public static string Download = "Download";
        public static string DownloadQuestion = "Download {0} now?";
        public static string Purchasing = "Purchasing...";
        public static string PurchaseFailed = "The purchase did not go through.";
    }
}
