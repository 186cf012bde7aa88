// Stand-in for Unity IAP's product types: Product, ProductDefinition, ProductCollection, IDs,
// the store names and PurchaseEventArgs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class Product
    {
        public Product(ProductDefinition definition, bool availableToPurchase) { this.definition = definition; this.availableToPurchase = availableToPurchase; }
        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();
        /// <summary>
        /// This stub offers lookup by id only; Unity IAP's collection also has all and
        /// WithStoreSpecificID.
        /// </summary>
        public Product WithID(string id) { Product p; return id != null && byId.TryGetValue(id, out p) ? p : null; }
    }

    // Pairs of (store-specific id, store name).
    public class IDs : IEnumerable
    {
        private readonly List<string> pairs = new List<string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) pairs.Add(id + "@" + s); }
        public IEnumerator GetEnumerator() { return pairs.GetEnumerator(); }
        public override string ToString() { return "{" + string.Join(", ", pairs) + "}"; }
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }
}
