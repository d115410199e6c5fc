// The purchase area of the game server stand-in: store receipts checked and credited to the signed-in
// account (game items it owns, the Live membership it subscribed to), its inventory, and its
// settings with the subscription status. A receipt is the store stand-in's own: the product and the
// transaction it was paid in, which credits one account only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Purchases : Area
    {
        /// <summary>The Live membership's plans in the store, and how long each runs.</summary>
        static readonly Dictionary<string, Func<DateTime, DateTime>> plans = new Dictionary<string, Func<DateTime, DateTime>>
        {
            { "EliteMember.Year", d => d.AddYears(1) },
            { "EliteMember.Month", d => d.AddMonths(1) },
        };

        /// <summary>The game items each account owns, by account Id.</summary>
        public readonly Dictionary<string, HashSet<Guid>> Owned = new Dictionary<string, HashSet<Guid>>();
        /// <summary>The end of each account's Live membership.</summary>
        public readonly Dictionary<string, DateTime> SubscribedUntil = new Dictionary<string, DateTime>();
        /// <summary>The settings each account last sent.</summary>
        public readonly Dictionary<string, JToken> Settings = new Dictionary<string, JToken>();
        /// <summary>The account each store transaction was credited to.</summary>
        readonly Dictionary<string, string> credited = new Dictionary<string, string>();

        public override void Register(Routes routes)
        {
            routes.Add("GET", "api/GetSessionID", SessionID);
            routes.Add("POST", "api/PurchaseItem", PurchaseItem);
            routes.Add("GET", "api/GetUserInventory", Inventory);
            routes.Add("POST", "api/ValidatePurchase", ValidatePurchase);
            routes.Add("GET", "api/GetState", State);
            routes.Add("POST", "api/UpdateSettings", UpdateSettings);
        }

        /// <summary>
        /// The receipt's product and transaction, or null when it is not a receipt of the store, or
        /// its transaction is credited to another account.
        /// </summary>
        JObject Receipt(string receipt, Account account)
        {
            JObject read;
            try
            {
                read = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(receipt ?? "")));
            }
            catch (Exception)
            {
                return null;
            }
            string transaction = (string)read["TransactionIdentifier"], owner;
            if (read["ProductIdentifier"] == null || transaction == null || credited.TryGetValue(transaction, out owner) && owner != account.Id)
                return null;
            credited[transaction] = account.Id;
            return read;
        }

        object SessionID(Call call)
        {
            Server.Area<Accounts>().CallerAccount(call);
            return new { Message = Guid.NewGuid().ToString() };
        }

        /// <summary>
        /// Credits a game item paid in the store: PurchaseResult 0 (ValidationSucceeded), 1
        /// (IncompleteProfile) for an account without a display name, 2 for a receipt that is not
        /// one of the item.
        /// </summary>
        object PurchaseItem(Call call)
        {
            Account account = Server.Area<Accounts>().CallerAccount(call);
            JObject receipt = Receipt((string)call.Body?["StoreReceipt"], account);
            Guid item;
            int result = string.IsNullOrEmpty(account.DisplayName) ? 1
                : receipt != null && Guid.TryParse((string)receipt["ProductIdentifier"], out item) && item == (Guid)call.Body["GameItemID"] ? 0 : 2;
            if (result == 0)
            {
                if (!Owned.ContainsKey(account.Id))
                    Owned[account.Id] = new HashSet<Guid>();
                Owned[account.Id].Add((Guid)call.Body["GameItemID"]);
            }
            return new { Message = JsonConvert.SerializeObject(new { PurchaseResult = result }) };
        }

        object Inventory(Call call)
        {
            HashSet<Guid> items;
            Owned.TryGetValue(Server.Area<Accounts>().CallerAccount(call).Id, out items);
            return new { Message = JsonConvert.SerializeObject((items ?? new HashSet<Guid>()).Select(i => new { ProductID = i })) };
        }

        /// <summary>
        /// Checks a receipt of a Live plan and records the membership it pays for.
        /// </summary>
        object ValidatePurchase(Call call)
        {
            Account account = Server.Area<Accounts>().CallerAccount(call);
            string text = (string)call.Body?["Receipt"];
            JObject receipt = Receipt(text, account);
            Func<DateTime, DateTime> plan;
            if (receipt == null || !plans.TryGetValue((string)receipt["ProductIdentifier"], out plan))
                return new { Result = false, Receipt = (string)null };
            SubscribedUntil[account.Id] = plan((DateTime)receipt["PurchaseDate"]);
            return new { Result = true, Receipt = text };
        }

        bool IsSubscribed(Account account)
        {
            DateTime until;
            return SubscribedUntil.TryGetValue(account.Id, out until) && until > DateTime.UtcNow;
        }

        object State(Call call)
        {
            Account account = Server.Area<Accounts>().CallerAccount(call);
            return new { UserID = account.Id, Subscribed = IsSubscribed(account) };
        }

        /// <summary>
        /// Keeps the account's settings; a subscription status of Subscribed (1) is taken only
        /// from an account whose membership runs.
        /// </summary>
        object UpdateSettings(Call call)
        {
            Account account = Server.Area<Accounts>().CallerAccount(call);
            if ((int?)call.Body?["Purchasestatus"] == 1 && !IsSubscribed(account))
                throw new HttpError(403, "No subscription");
            Settings[account.Id] = call.Body;
            return call.Body;
        }
    }
}
