/*
 * Builds a Catalog from a JSON object whose "products" array holds products, each with a "skus"
 * array, and each sku with a "fulfillment" array. Parse walks the products in order and hands each
 * product's skus to ParseSkusForProduct. That method builds the fulfillment items and then
 * registers each sku in two indexes: by its own Id and by platform identifier. Cash skus get one
 * platform identifier per entry in the prefixes passed to Parse, taken from the sku's "ids" object
 * or made by prefixing the sku Id. The result is a private CatalogImpl whose lookups return null
 * on a miss.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using BravoNor.Engine;
using BravoNor.Engine.Utilities;

namespace ValidationAndParsing
{
    public class JsonCatalogParser
    {
        public const string FULFILLMENT_TYPE_GEMS = "gems";
        public const string FULFILLMENT_TYPE_PACKS = "pack";
        public const string FULFILLMENT_TYPE_EVENT_POINTS = "eventPoints";
        public const string FULFILLMENT_TYPE_EVENT_BOOSTS = "eventBoosts";
        public const string FULFILLMENT_TYPE_CARDS = "cards";
        
        /// <summary>
        /// Used only on error paths: a catalog that cannot be parsed, and a platform identifier
        /// that cannot be indexed.
        /// </summary>
        [Inject]
        public ChannelLogger Logger { private get; set; }
        
        /// <summary>
        /// Returns null if the text is not a JSON object; a missing required key or a value of the
        /// wrong type throws instead. platformDefaultPrefixes maps a platform key to a prefix and
        /// is kept by the catalog for use with cash skus.
        /// </summary>
        public virtual Catalog Parse(string json, IDictionary<string, string> platformDefaultPrefixes)
        {
            var jsonDict = Json.Deserialize(json) as Dictionary<string, object>;
            
            var catalogImpl = new CatalogImpl 
            { 
            	Products = new List<Product>(), 
            	ProductsById = new Dictionary<string, Product>(),
            	AllSkus = new Dictionary<string, Sku>(), 
            	AllSkusByPlatformIdentifier = new Dictionary<string, Sku>(),
            	PlatformDefaultPrefixes = platformDefaultPrefixes
            };
            
            // This check runs after catalogImpl is built, so that object is discarded on this
            // path.
            if (jsonDict == null)
            {
                Logger.LogError("CATALOG", "Nothing in catalog, or could not parse json");
                return null;                
            }
            
            foreach (Dictionary<string, object> parsedProduct in (IList)jsonDict["products"])
            {
                var parsedSkus = new List<Sku>();
                
                var product = new Product
                {
                    Id = (string) parsedProduct["id"],
                    Type = (string) parsedProduct["type"],
                    CoolOff = ParseOptionalTimeSpan("coolOff", parsedProduct),
                    Skus = parsedSkus,
                };
					
				// -1 is kept when the product has no "maxPurchasesPerUser", matching the default
				// of Sku.MaxAllowedPurchaseQuantity; every sku of the product receives the same
				// value.
				int maxProductPurchasesPerUser = -1;
				if(parsedProduct.ContainsKey("maxPurchasesPerUser"))
				{
					maxProductPurchasesPerUser = (int) parsedProduct ["maxPurchasesPerUser"];
				}					
				// parsedSkus is the same list already set as product.Skus, so filling it here
				// fills the product.
				ParseSkusForProduct((IList) parsedProduct ["skus"], parsedSkus, product.Id, catalogImpl, maxProductPurchasesPerUser);

                catalogImpl.Products.Add(product);
                // Dictionary.Add throws ArgumentException on a repeated product id, after the
                // product has already been appended to Products.
                catalogImpl.ProductsById.Add(product.Id, product);
                
            }

			return catalogImpl;                   
        }
        
        /// <summary>
        /// Returns null when the key is absent or its value is not a string. A string goes through
        /// TimeSpan.Parse, so "01:30:00" gives 90 minutes and a malformed string throws
        /// FormatException.
        /// </summary>
        private TimeSpan? ParseOptionalTimeSpan(string key, IDictionary<string, object> parsedProduct)
        {
            string coolOff = null;
            
            if (parsedProduct.ContainsKey(key))
            {
                coolOff = parsedProduct[key] as string;
            }
            
            if (coolOff != null)
            {
                return TimeSpan.Parse(coolOff);
            }
            return null;
        }
        
        private void ParseSkusForProduct(IEnumerable parsedSkus,
                                         ICollection<Sku> productsSkus,
                                         string productId,
                                         CatalogImpl catalog,
                                         int maxProductPurchasesPerUser)
        {
            foreach (Dictionary<string, object> parsedSku in parsedSkus)
            {
                var sku = new Sku
                {
                    Id = (string) parsedSku["id"],
                    ProductId = productId,
                    Currency = (string) parsedSku["currency"],
                    Cost = (int) parsedSku["cost"],
                    FulfillmentItems = ParseFulfillmentItems(parsedSku),
					MaxAllowedPurchaseQuantity = maxProductPurchasesPerUser,
                };
                
                // Platform indexing runs before the sku is added to the product and to AllSkus, so
                // a throw from it leaves the sku in neither.
                AddPlatformIdentifiersForSku(sku, parsedSku, catalog);
                
                productsSkus.Add(sku);
                // A sku id repeated anywhere in the catalog, even across different products, makes
                // Add throw ArgumentException.
                catalog.AllSkus.Add(sku.Id, sku);
            }
        }
        
        private void AddPlatformIdentifiersForSku(Sku sku, IDictionary<string, object> parsedSku, CatalogImpl catalog)
        {
            // Only the exact currency "cash" gets platform identifiers. Every other currency is
            // indexed under its own Id, and a duplicate there throws rather than being logged.
            if(sku.Currency != "cash")
            {
                catalog.AllSkusByPlatformIdentifier.Add(sku.Id, sku);
                return; 
            }
            
            AddPlatformIdentifiersForCashSku(sku, parsedSku, catalog);
        }
        
        /// <summary>
        /// Requires catalog.PlatformDefaultPrefixes to be non-null, since its Count is used to size
        /// the result.
        /// </summary>
        private void AddPlatformIdentifiersForCashSku(Sku sku, IDictionary<string, object> parsedSku, CatalogImpl catalog)
        {
            // Clearly this falls back to default if it is not defined.
            
            // eg: "ios": "gem.package.dev.199",
            // eg: "amazon": "amz.dev3.sku.gem.package.199"
            
            // Maintain the already initialized catalog by parsing the platform dependant identifiers into it.
            
            var platformIdentifiers = new Dictionary<string, string>(catalog.PlatformDefaultPrefixes.Count);

			// Try to find the 'ids' dictionary in our sku.
			object ids;
			// On a miss, TryGetValue leaves ids null and the cast below yields null, so a cash sku
			// without "ids" uses the prefix fallback for every platform. An "ids" value that is
			// not an object throws InvalidCastException.
			parsedSku.TryGetValue("ids", out ids);
			var skuIds = (Dictionary<string, object>) ids;
			
            foreach(KeyValuePair<string, string> platformIdDefaultPrefix in catalog.PlatformDefaultPrefixes)
            {
                // Check our Ids dictionary for a platform specific SKU
                object platformSkuId = null;
				if (skuIds != null)
				{
                	skuIds.TryGetValue(platformIdDefaultPrefix.Key, out platformSkuId);
				}
				
                // fallback to simple prefix for default
                string skuId = (string) platformSkuId ?? platformIdDefaultPrefix.Value + sku.Id;
                
                platformIdentifiers.Add(platformIdDefaultPrefix.Key, skuId);
                
                // If two skus resolve to the same identifier, the later one is logged and left out
                // of the index, yet it is still recorded in this sku's PlatformIdentifiers.
                try
                {
                    catalog.AllSkusByPlatformIdentifier.Add(skuId, sku);
                }
                catch(Exception e)
                {
                    Logger.LogError("CATALOG", "Threw exception when adding platform identifier for platformIdentifier " + skuId + " and cash sku " + sku.Id + ": " + e.Message);
                }
            }
            
            // Holds one entry per platform key in PlatformDefaultPrefixes, which
            // Sku.GetSkuIdForPlatform reads back.
            sku.PlatformIdentifiers = platformIdentifiers;
        }        


        /// <summary>
        /// Every sku needs a "fulfillment" array; an empty one gives an empty list. Each item's
        /// type is matched against the constants, and only pack items also read "packId".
        /// </summary>
        private IList<FulfillmentItem> ParseFulfillmentItems(IDictionary<string, object> parsedSku)
        {
            var fulfillment = new List<FulfillmentItem>();
            foreach (Dictionary<string, object> parsedFulfillmentItem in (IList) parsedSku["fulfillment"])
            {
                var fulfillmentType = (string) parsedFulfillmentItem["type"];
                
                switch (fulfillmentType)
                {
                case FULFILLMENT_TYPE_GEMS:
                    fulfillment.Add(new FulfillmentItem
                    {
                        FulfillmentType = FULFILLMENT_TYPE_GEMS,
                        Quantity = (int) parsedFulfillmentItem["quantity"]
                    });
                    break;
                    
                case FULFILLMENT_TYPE_PACKS:
                    var packsItem = new FulfillmentItem
                    {
                        FulfillmentType = FULFILLMENT_TYPE_PACKS,
                        Quantity = (int) parsedFulfillmentItem["quantity"]
                    };
                    packsItem.PackId = (string) parsedFulfillmentItem["packId"];
                    fulfillment.Add(packsItem);
                    break;
                    
                case FULFILLMENT_TYPE_EVENT_POINTS:
                    fulfillment.Add(new FulfillmentItem
                    {
                        FulfillmentType = FULFILLMENT_TYPE_EVENT_POINTS,
                        Quantity = (int) parsedFulfillmentItem["quantity"]
                    });
                    break;
                    
                case FULFILLMENT_TYPE_EVENT_BOOSTS:
                    fulfillment.Add(new FulfillmentItem
                    {
                        FulfillmentType = FULFILLMENT_TYPE_EVENT_BOOSTS,
                        Quantity = (int) parsedFulfillmentItem["quantity"]
                    });
                    break;
                    
                case FULFILLMENT_TYPE_CARDS:
                    fulfillment.Add(new FulfillmentItem
                    {
                        FulfillmentType = FULFILLMENT_TYPE_CARDS,
                        Quantity = (int) parsedFulfillmentItem["quantity"]
                    });
                    break;
                    
                default:
                    // An unrecognised type aborts the whole Parse instead of skipping the item.
                    throw new InvalidOperationException("Unknown fulfillment type: " + 
                        parsedFulfillmentItem["type"] + 
                        " for sku: " + parsedSku["id"]);
                }
            }
            return fulfillment;
        }
        
        /// <summary>
        /// The lookup methods use TryGetValue, so an unknown id returns null instead of throwing.
        /// </summary>
        private class CatalogImpl : Catalog
        {
            public Sku GetSkuFromPlatformIdentifier(string platformIdentifier) {
                Sku sku;
                AllSkusByPlatformIdentifier.TryGetValue(platformIdentifier, out sku);
                return sku;
            }
            public Sku GetSku(string skuId)
            {
                Sku sku;
                AllSkus.TryGetValue(skuId, out sku);
                return sku;
            }
            public IList<Product> GetProducts()
            {
                return Products;
            }
            public Product GetProductById(string productId) 
            {
                Product product;
                ProductsById.TryGetValue(productId, out product);
                return product;
            }
            
            public IList<Product> Products;
            public Dictionary<string, Product> ProductsById;
            public IDictionary<string, Sku> AllSkus;
            public IDictionary<string, Sku> AllSkusByPlatformIdentifier;
            public IDictionary<string, string> PlatformDefaultPrefixes;
        }
    }
}
