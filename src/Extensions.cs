using System;
using Newtonsoft.Json;
using StoreKit;

namespace Alvatec.InfiniteRunway
{
    public static partial class Extensions
    {
        /// <summary>
        /// Reads a value the service sent as JSON text.
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// The last part of a path or address, e.g. "2016-03-18.png" of "http://host/promo/2016-03-18.png".
        /// </summary>
        public static string Last(this string path)
        {
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        /// <summary>
        /// A copy of the array with the item added at its end.
        /// </summary>
        public static T[] Push<T>(this T[] array, T item)
        {
            var result = new T[array.Length + 1];
            Array.Copy(array, result, array.Length);
            result[array.Length] = item;
            return result;
        }

        /// <summary>
        /// The store's receipt for a transaction, as the base64 text the service checks.
        /// </summary>
        public static string GetReceipt(this SKPaymentTransaction transaction)
        {
            return Convert.ToBase64String(transaction.TransactionReceipt.ToArray());
        }
    }

    /// <summary>
    /// The add-ons (aircraft, regions) the user's purchases unlock.
    /// </summary>
    public static class Plugins
    {
        /// <summary>
        /// Raised when the user's purchases may have changed, so what shows add-ons looks again.
        /// </summary>
        public static event EventHandler Updated;

        public static void UpdatePlugins()
        {
            Updated?.Invoke(null, EventArgs.Empty);
        }
    }
}
