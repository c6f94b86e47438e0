/*
 * xUnit tests for JSON catalog parsing and pack building. The catalog tests parse products with a
 * platform prefix map, look SKUs up by explicit platform ids, by prefixed ids and by bare ids, and
 * check that bad input is logged and returns null while an unknown fulfillment type throws. The
 * pack tests build packs with seeded Random over weighted slots and check that drawn cards go into
 * the inventory, while capped cards and owned heroes are left out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BravoNor.Engine;
using BravoNor.Engine.Data;
using ValidationAndParsing;
using Xunit;

namespace BravoNor.Tests
{
    public class ValidationAndParsingTests
    {
        /// <summary>
        /// One product with two SKUs; only the cash SKU gives an explicit ios id, and coolOff is
        /// TimeSpan text for one day.
        /// </summary>
        const string CatalogJson = @"{ ""products"": [
  { ""id"": ""gems_1"", ""type"": ""gems"", ""coolOff"": ""1.00:00:00"", ""maxPurchasesPerUser"": 2,
    ""skus"": [
      { ""id"": ""gems_1_cash"", ""currency"": ""cash"", ""cost"": 199, ""ids"": { ""ios"": ""gem.package.199"" },
        ""fulfillment"": [ { ""type"": ""gems"", ""quantity"": 100 } ] },
      { ""id"": ""pack_1_gems"", ""currency"": ""gems"", ""cost"": 100,
        ""fulfillment"": [ { ""type"": ""pack"", ""quantity"": 1, ""packId"": ""basic"" } ] } ] } ] }";

        static JsonCatalogParser Parser(StringWriter log)
        {
            // The logger writes into the given StringWriter so a test can read what was logged.
            return new JsonCatalogParser { Logger = new ChannelLogger { Writer = log } };
        }

        [Fact]
        public void ParsesProductsSkusAndPlatformIdentifiers()
        {
            var prefixes = new Dictionary<string, string> { { "ios", "com.ios." }, { "android", "com.android." } };
            var catalog = Parser(new StringWriter()).Parse(CatalogJson, prefixes);

            var product = catalog.GetProductById("gems_1");
            Assert.Equal(TimeSpan.FromDays(1), product.CoolOff);
            Assert.Equal(2, product.Skus.Count);
            // The product's maxPurchasesPerUser of 2 shows up on each SKU as
            // MaxAllowedPurchaseQuantity.
            Assert.All(product.Skus, s => Assert.Equal(2, s.MaxAllowedPurchaseQuantity));

            var cash = catalog.GetSku("gems_1_cash");
            Assert.Equal("gem.package.199", cash.GetSkuIdForPlatform("ios"));
            // android has no explicit id, so the prefix plus SKU id, "com.android." +
            // "gems_1_cash", finds it, while the explicit ios id finds it directly.
            Assert.Same(cash, catalog.GetSkuFromPlatformIdentifier("com.android.gems_1_cash"));
            Assert.Same(cash, catalog.GetSkuFromPlatformIdentifier("gem.package.199"));
            Assert.Equal(100, cash.FulfillmentItems.Single().Quantity);

            var gems = catalog.GetSkuFromPlatformIdentifier("pack_1_gems");
            Assert.Equal("basic", gems.FulfillmentItems.Single().PackId);
        }

        [Fact]
        public void MalformedCatalogIsLoggedAndGivesNullAndAnUnknownFulfillmentTypeFailsTheParse()
        {
            var log = new StringWriter();
            Assert.Null(Parser(log).Parse("{ not json", new Dictionary<string, string>()));
            // The parse fails without throwing: it returns null and the log mentions CATALOG.
            Assert.Contains("CATALOG", log.ToString());

            // Only the fulfillment entry matches this text, since the product's own type is
            // followed by coolOff, so just that item becomes "coins".
            var json = CatalogJson.Replace("\"type\": \"gems\", \"quantity\"", "\"type\": \"coins\", \"quantity\"");
            Assert.Throws<InvalidOperationException>(() => Parser(new StringWriter()).Parse(json, new Dictionary<string, string>()));
        }

        /// <summary>
        /// Two groups, common with cards 101 and 102 and heroes with hero_a; pack basic has a 50/50
        /// common-or-heroes slot and an all-common slot.
        /// </summary>
        const string PacksJson = @"{ ""groups"": { ""common"": { ""cards"": [101, 102], ""heroes"": [] },
                                         ""heroes"": { ""cards"": [], ""heroes"": [""hero_a""] } },
  ""packs"": { ""basic"": { ""slots"": [ [ {""chance"": 50, ""group"": ""common""}, {""chance"": 50, ""group"": ""heroes""} ],
                                      [ {""chance"": 100, ""group"": ""common""} ] ] } } }";

        static EditorCardDataProvider Cards()
        {
            var json = @"[ {""Guid"": 101, ""Type"": 0, ""Set"": ""Silver""}, {""Guid"": 102, ""Type"": 6, ""Set"": ""Silver""} ]";
            return new EditorCardDataProvider(ref json);
        }

        [Fact]
        public void BuildsPackAndUpdatesInventoryInPlace()
        {
            var catalog = new PackDefinitionCatalog(PacksJson);
            var inventory = new PlayerInventory();
            var pack = new PackFactory().BuildPack(Cards(), new Random(7), catalog.Lookup("basic"), inventory);

            Assert.Equal("basic", pack.PackTypeId);
            // One item per slot, so two slots give two items.
            Assert.Equal(2, pack.Contents.Count);
            int drawnCards = pack.Contents.Count(c => !c.IsHero);
            // Each drawn card adds one to its inventory count and heroes are not counted in Cards,
            // so the sum equals the cards drawn.
            Assert.Equal(drawnCards, inventory.Cards.Values.Sum());
            Assert.Equal(2, catalog.Lookup("basic").Slots.Count);

            // The slot's groups are drawn by their chances: a group with no chance never comes.
            var weighted = new PackDefinitionCatalog(PacksJson.Replace("{\"chance\": 50, \"group\": \"common\"}", "{\"chance\": 0, \"group\": \"common\"}"));
            for (int seed = 0; seed < 20; seed++)
            {
                var slotPack = new PackFactory().BuildPack(Cards(), new Random(seed), weighted.Lookup("basic"), new PlayerInventory());
                Assert.Single(slotPack.Contents, c => c.IsHero);
            }
        }

        [Fact]
        public void CappedCardsAndOwnedHeroesAreLeftOut()
        {
            var catalog = new PackDefinitionCatalog(PacksJson);
            var inventory = new PlayerInventory();
            // Card 101 starts at the cap and hero_a as owned, so neither may appear in any pack.
            inventory.Cards[101] = EditorCardDataProvider.MaxNonpower;
            inventory.Heroes["hero_a"] = 1;

            for (int seed = 0; seed < 20; seed++)
            {
                var pack = new PackFactory().BuildPack(Cards(), new Random(seed), catalog.Lookup("basic"), inventory);
                Assert.All(pack.Contents, c => Assert.False(c.IsHero));
                // Content ids are strings, so card 101 is compared as "101".
                Assert.All(pack.Contents, c => Assert.NotEqual("101", c.Id));
                // Resets card 102 after each pack so copies drawn in earlier seeds don't pile up
                // in the shared inventory.
                inventory.Cards[102] = 0;
            }
        }
    }
}
