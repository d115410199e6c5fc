using System;
using System.Runtime.Serialization;
using Newtonsoft.Json.Linq;

namespace InfiniteFlight.DataTypes
{
    /// <summary>
    /// The status the service sends with a reply; the custom APIs carry their result as text in
    /// Message.
    /// </summary>
    [DataContract]
    public class ResponseMessage
    {
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Reads a reply of the mobile service into T.
        /// </summary>
        public static T Extract<T>(JToken reply)
        {
            return reply.ToObject<T>();
        }
    }

    public static partial class Helper
    {
        /// <summary>
        /// A time in seconds as hours and minutes, e.g. 5400 as "1:30".
        /// </summary>
        public static string FormatTimespan(double seconds)
        {
            TimeSpan time = TimeSpan.FromSeconds(seconds);
            return string.Format("{0}:{1:00}", (int)time.TotalHours, time.Minutes);
        }
    }

    /// <summary>
    /// Consumable items are used up; the others stay owned once bought.
    /// </summary>
    public enum GameItemType
    {
        NonConsumable,
        Consumable,
    }

    public enum PlatformID
    {
    }

    /// <summary>
    /// The period a ranking covers: this month, the last three months, or all time.
    /// </summary>
    public enum TimeScope
    {
        Now,
        LastThreeMonths,
        AllTime,
    }

    public enum ProductState
    {
    }

    public enum PurchaseTransactionStatus
    {
    }

    public enum TransactionType
    {
    }

    public enum UserStatus
    {
    }

    public enum UserSorting
    {
    }

    public enum SortingOrder
    {
    }
}
