/*
 * Defines the purchase catalog model: a Catalog interface for lookups, and the plain Product, Sku
 * and FulfillmentItem records that JsonCatalogParser fills. A product owns its skus, each sku
 * lists what a purchase grants, and cash skus carry per-platform store identifiers.
 */
using System;
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Data;
using BravoNor.Engine.Utilities;
using MiniJSON;

namespace ValidationAndParsing
{
    public interface Catalog
    {
        Sku GetSkuFromPlatformIdentifier(string platformIdentifier);
        Sku GetSku(string skuId);
        IList<Product> GetProducts();
        Product GetProductById(string productId);
        
    }

    public class Product
    {
        public string Id;
        public string Type;
        public TimeSpan? CoolOff;
        public List<Sku> Skus;
    }

    public class Sku
    {
        public string GetSkuIdForPlatform(string purchasingPlatform)
        {
            // Non-cash skus use their own Id on every platform. Cash skus return the identifier
            // for purchasingPlatform, or null when there is none.
            if(Currency != "cash")
            {
                return Id;
            }
			
            string skuId = null;
            if (PlatformIdentifiers != null)
            {
                // TryGetValue sets skuId to null on a miss, as without identifiers.
                PlatformIdentifiers.TryGetValue(purchasingPlatform, out skuId);
            }
			
            return skuId;
        }
		
        public override string ToString()
        {
			string fulfillmentString = FulfillmentItems == null ? "<none>" : ListUtilities.ListToString(FulfillmentItems, ", ");
			string platformIdentifiersString = PlatformIdentifiers == null ? "<none>" : DictionaryUtilities.ToDebugString<string, string>(PlatformIdentifiers);
			
            return string.Format("Id: {0}, Cost: {1}, Currency: {2}, FulfillmentItems: {3}, MaxAllowedPurchaseQuantity: {4}, PlatformIdentifiers: {5}, ProductId: {6}",
                                 Id, Cost, Currency, fulfillmentString, MaxAllowedPurchaseQuantity, platformIdentifiersString, ProductId);
        }

        public string Id;
        public string ProductId;
        public string Currency;
        public int Cost;
		
        public IList<FulfillmentItem> FulfillmentItems = new List<FulfillmentItem>();
        /// <summary>
        /// Stays -1 unless the parser copies in the product's "maxPurchasesPerUser" value.
        /// </summary>
        public int MaxAllowedPurchaseQuantity = -1;
		
        /// <summary>
        /// JsonCatalogParser sets this only for cash skus; for other skus it stays null.
        /// </summary>
        public Dictionary<String, String> PlatformIdentifiers;
    }

    public class FulfillmentItem
    {
        public override string ToString()
        {
            return string.Format("FulfillmentType: {0}, PackId: {1}, Quantity: {2}", FulfillmentType, PackId, Quantity);
        }

        public string FulfillmentType;
        public int Quantity;

        /// <summary>
        /// JsonCatalogParser fills this only for pack items; it stays null for other types.
        /// </summary>
        public string PackId;
    }
}
