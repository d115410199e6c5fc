using System;
using System.Collections.Generic;
using System.Linq;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway.Model
{
    /// <summary>
    /// The content sold in the store, by its names in the store and the game's IDs: the Live
    /// (Elite) membership's yearly and monthly plans, IDs of the subscriptions, and the aircraft,
    /// which the store names by their IDs.
    /// </summary>
    public static class MyContentManager
    {
        static Dictionary<string, Guid> ids
        {
            get
            {
                var content = DynamicList.Aircraft.ToDictionary(a => a.ID.ToString(), a => a.ID);
                content["EliteMember.Year"] = new Guid(Subscriptions.YearlyFullAccess.Substring(4));
                content["EliteMember.Month"] = new Guid(Subscriptions.OneMonthFullAccess.Substring(4));
                return content;
            }
        }

        public static string[] InAppPurchaseProductNames
        {
            get { return ids.Keys.ToArray(); }
        }

        /// <summary>
        /// The game's ID of a product the store names, or Guid.Empty for one not sold here.
        /// </summary>
        public static Guid GetLocalIDFromOfficialName(string officialName)
        {
            Guid id;
            return officialName != null && ids.TryGetValue(officialName, out id) ? id : Guid.Empty;
        }

        /// <summary>
        /// The price the store last gave for the product, 0 when it gave none.
        /// </summary>
        public static float GetPriceByID(Guid id)
        {
            string name = ids.FirstOrDefault(p => p.Value == id).Key;
            var prices = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, float?>>(Core.Utils.Settings.Get("StorePrices", "{}"));
            float? price;
            return name != null && prices.TryGetValue(name, out price) ? price.GetValueOrDefault() : 0;
        }
    }
}

namespace Alvatec.InfiniteRunway.Model.Administration
{
    /// <summary>
    /// The texts of the purchases, through the one lookup of the pages' texts: a dotted key
    /// (error.transact) is the member named with '_' for '.'.
    /// </summary>
    public static class LocalizationManager
    {
        public static string Locale(string key)
        {
            return Strings.Get(key.Replace('.', '_'));
        }
    }
}
