namespace Alvatec.InfiniteRunway.Utils
{
    using InfiniteFlight.DataTypes;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// In-app purchase product with store-localised price text and a purchase state.
    /// </summary>
    public class Product
    {
        private string name;
        private string description;
        private string localizedPrice;
        private string currencyCode;
        private string locale;
        private ProductState state;
        /// <summary>
        /// Numeric price; LocalizedPrice holds the display string.
        /// </summary>
        private float price;
        private object tag;

        public Product(float price)
        {
            this.price = price;
        }

        /// <summary>
        /// The product's identifier in the store.
        /// </summary>
        public string OfficialName { get; set; }

        /// <summary>
        /// The store's price with its currency symbol.
        /// </summary>
        public string OfficialPrice { get; set; }

        public Guid ID { set{} }
        public string Name { set{} }
        public string Description { set{} }
        public string LocalizedPrice { set{} }
        public string CurrencyCode { set{} }
        public string Locale { set{} }
        public ProductState State { set{} }
        public float Price { set{} }
        /// <summary>
        /// Arbitrary caller data attached to the product.
        /// </summary>
        public object Tag { set{} }

        /// <summary>
        /// Reads the product list the service sends: each product's number and store identifier,
        /// as JSON.
        /// </summary>
        public static Dictionary<int, string> Deserialize(string message)
        {
            return JsonConvert.DeserializeObject<Dictionary<int, string>>(message);
        }
    }
}
