/*
 * Loads pack layouts from JSON and draws the contents of one booster pack per call.
 * PackDefinitionCatalog parses named groups of card and hero ids, then packs made of slots, where
 * each slot lists groups with integer chances. PackFactory.BuildPack deep-clones a definition and
 * strips the items the player may no longer receive, judged against an inventory it updates as it
 * draws. It then fills slots from fewest to most items: each slot picks a group by weighted
 * chance, then one item uniformly from that group. Parsed definitions share group objects, so only
 * clones are ever trimmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BravoNor.Engine;
using BravoNor.Engine.Data;
using BravoNor.Engine.Utilities;
using MiniJSON;
using Random = System.Random;

namespace ValidationAndParsing
{
	public class PackDefinition
	{
		public override string ToString()
		{
			string[] slotDescriptions = Slots.Select(slot => slot.ToString()).ToArray();

			return String.Format("Pack: {0}, Slots: [{1}]", Name, String.Join(",", slotDescriptions));
		}

		/// <summary>
		/// Makes a deep copy down to the id lists, so BuildPack can remove items without touching
		/// the catalog's definition.
		/// </summary>
		public PackDefinition Clone()
		{
			var clone = new PackDefinition {Name = Name};

			foreach (var slot in Slots)
			{
				clone.Slots.Add(slot.Clone());
			}

			return clone;
		}

		public string Name;
		public List<PackDefinitionSlot> Slots = new List<PackDefinitionSlot>(3); // Most packs will have 3 slots.
	}

	public class PackDefinitionGroupWithChance
	{
		public override string ToString()
		{
			return String.Format("chance: {0}, group: {1}", Chance, Group);
		}

		/// <summary>
		/// Draws uniformly over the group's cards followed by its heroes. With 3 cards and 2
		/// heroes, a roll of 0 to 2 gives Cards[roll], and a roll of 3 or 4 gives Heroes[roll - 3].
		/// A group with neither throws, which BuildPack avoids by dropping empty groups first.
		/// </summary>
		public BoosterPackContents SelectBoosterPackContent(Random random)
		{
			int numHeroes = Group.Heroes != null ? Group.Heroes.Count : 0;
			int numCards = Group.Cards != null ? Group.Cards.Count : 0;
			int i = random.Next(0, numCards + numHeroes);
			if (i < numCards)
			{
				return new BoosterPackContents {Id = Group.Cards[i], IsHero = false};
			}

			return new BoosterPackContents {Id = Group.Heroes[i - numCards], IsHero = true};
		}

		public PackDefinitionGroupWithChance Clone()
		{
			// Copies Chance and clones the group, which breaks the sharing that
			// PackDefinitionCatalog.Parse sets up.
			return new PackDefinitionGroupWithChance {Chance = Chance, Group = Group.Clone()};
		}

		public PackDefinitionGroup Group;
		public int Chance;
	}

	public class PackDefinitionGroup
	{
		public PackDefinitionGroup()
		{
			Cards = new List<string>();
			Heroes = new List<string>();
		}

		public List<string> Cards { get; set; }

		public List<string> Heroes { get; set; }

		public override string ToString()
		{
			return String.Format("Cards: [{0}], Heroes: [{1}]", String.Join(",", Cards.ToArray()), String.Join(",", Heroes.ToArray()));
		}

		public PackDefinitionGroup Clone()
		{
			// The new lists are filled with AddRange, so removals on the clone leave the source
			// lists unchanged.
			var clone = new PackDefinitionGroup {Cards = new List<string>(), Heroes = new List<string>()};
			clone.Cards.AddRange(Cards);
			clone.Heroes.AddRange(Heroes);

			return clone;
		}
	}

	public class PackDefinitionSlot
	{
		public PackDefinitionSlot()
		{
			GroupsWithChance = new List<PackDefinitionGroupWithChance>();
		}

		public List<PackDefinitionGroupWithChance> GroupsWithChance { get; set; }

		/// <summary>
		/// Parse sets both fields; the defaults only appear in ToString and in the SelectGroup
		/// error message.
		/// </summary>
		public string PackId = "Unknown";
		public int SlotIndex = -1;

		public override string ToString()
		{
			string[] groupDescriptions = GroupsWithChance.Select(groupWithChance => groupWithChance.ToString()).ToArray();

			return String.Format("PackId: {0}, slotIndex: {1}, Groups: [{2}]", PackId, SlotIndex, String.Join(",", groupDescriptions));
		}

		public PackDefinitionSlot Clone()
		{
			var clone = new PackDefinitionSlot {PackId = PackId, SlotIndex = SlotIndex};

			foreach (var groupWithChance in GroupsWithChance)
			{
				clone.GroupsWithChance.Add(groupWithChance.Clone());
			}

			return clone;
		}

		/// <summary>
		/// Weighted pick. With chances 5, 3 and 2 the sum is 10; a roll of 6 becomes 1 after the
		/// first group and -2 after the second, so the second group is chosen. Each group wins with
		/// probability Chance divided by the sum.
		/// </summary>
		public PackDefinitionGroupWithChance SelectGroup(Random random)
		{
			int sumAllChances = GroupsWithChance.Sum(group => group.Chance);
			int roll = random.Next(0, sumAllChances);

			foreach (var groupWithChance in GroupsWithChance)
			{
				roll -= groupWithChance.Chance;
				if (roll < 0)
				{
					return groupWithChance;
				}
			}

			// Reached when there are no groups or all chances are zero, since Next(0, 0) returns 0
			// and the roll never drops below zero.
			throw new Exception(string.Format("Could not select a random group from PackDefinition For PackId {0} slot index {1} (num groups = {2})", PackId, SlotIndex, GroupsWithChance.Count));
		}
	}
	
	public class PackDefinitionCatalog
	{
		public PackDefinitionCatalog(string json)
		{
			allPackDefinitions = new Dictionary<string, PackDefinition>();
			allGroups = new Dictionary<string, PackDefinitionGroup>();

			Parse(json);
		}

		/// <summary>
		/// Stores the given dictionaries as they are, without copying, so later changes to them
		/// show through Lookup.
		/// </summary>
		public PackDefinitionCatalog(IDictionary<string, PackDefinition> allPackDefinitions,
		                             IDictionary<string, PackDefinitionGroup> allGroups)
		{
			this.allPackDefinitions = allPackDefinitions;
			this.allGroups = allGroups;
		}
		
		public Dictionary<string, PackDefinition> GetAllPackDefinitions()
		{
			// Returns a new dictionary holding the same PackDefinition objects. Adding or removing
			// keys does not affect the catalog, but editing a definition does.
			return new Dictionary<string, PackDefinition>(allPackDefinitions);
		}
		
		public PackDefinition Lookup(string name)
		{
			PackDefinition definition;
			// Returns null for an unknown name.
			allPackDefinitions.TryGetValue(name, out definition);
			return definition;
		}

		/// <summary>
		/// Expects an object with "groups" and "packs". Groups are read first because pack slots
		/// resolve group names through allGroups, which throws KeyNotFoundException for an unknown
		/// name. Calling Parse again adds to the same tables: a repeated group name throws, while a
		/// repeated pack name replaces the earlier pack.
		/// </summary>
		public void Parse(string json)
		{
			var parsedCatalog = Json.Deserialize(json) as Dictionary<string, object>;

			foreach (var parsedGroup in (Dictionary<string, object>) parsedCatalog["groups"])
			{
				string name = parsedGroup.Key;
				var details = (Dictionary<string, object>) parsedGroup.Value;
				// Card ids arrive as JSON numbers and are stored as decimal strings, the form that
				// EligibleAsReward converts back with Convert.ToInt32; hero ids stay as strings.
				var cards = ((List<object>) details["cards"]).Select(card => ((int) card).ToString()).ToList();
				var heroes = ((List<object>) details["heroes"]).Select(hero => (string) hero).ToList();

				allGroups.Add(name, new PackDefinitionGroup {Cards = cards, Heroes = heroes});
			}

			foreach (var parsedPack in (Dictionary<string, object>) parsedCatalog["packs"])
			{
				var key = parsedPack.Key;
				var packDefinition = new PackDefinition {Slots = new List<PackDefinitionSlot>(), Name = key};
				allPackDefinitions[key] = packDefinition;
				// Each "slots" element is itself an array of {"chance", "group"} entries, and its
				// position becomes SlotIndex.
				var parsedSlots = (List<object>) ((Dictionary<string, object>) parsedPack.Value)["slots"];
				int slotIndex = 0;
				foreach (var parsedSlot in parsedSlots)
				{
					var slot = new PackDefinitionSlot
					{
						GroupsWithChance = new List<PackDefinitionGroupWithChance>(),
						PackId = key,
						SlotIndex = slotIndex
					};
					packDefinition.Slots.Add(slot);
					
					foreach (var groupEntry in (List<object>) parsedSlot)
					{
						var parsedGroupWithChance = (Dictionary<string, object>) groupEntry;
						var groupWithChance = new PackDefinitionGroupWithChance();
						groupWithChance.Chance = (int) parsedGroupWithChance["chance"];
						string groupName = (string) parsedGroupWithChance["group"];
						// The group object is shared, not cloned, by every slot that names it.
						groupWithChance.Group = allGroups[groupName];
						slot.GroupsWithChance.Add(groupWithChance);
					}
					
					slotIndex++;
				}
			}
		}

		private readonly IDictionary<string, PackDefinition> allPackDefinitions;
		private readonly IDictionary<string, PackDefinitionGroup> allGroups;
	}

	public interface IPackFactory
    {
        UnopenedBoosterPack BuildPack(ICardDataProvider cardDataProvider,
                                      Random random,
                                      PackDefinition packDefinition,
                                      PlayerInventory
                                          intermediatePlayerInventory);
    }

    public class PackFactory : IPackFactory
    {
        /// <summary>
        /// Throws ArgumentNullException for a null definition; the definition itself is never
        /// modified. intermediatePlayerInventory is updated with every drawn item, so afterwards
        /// the caller's inventory includes the pack.
        /// </summary>
        public UnopenedBoosterPack BuildPack(ICardDataProvider cardDataProvider,
                                             Random random,
                                             PackDefinition packDefinition,
                                             PlayerInventory intermediatePlayerInventory)
        {
            if (packDefinition == null)
            {
                throw new ArgumentNullException("packDefinition");
            }
            
            var scratchPackDefinition = packDefinition.Clone();
            
            var unopenedPack = new UnopenedBoosterPack();
            
            // This first pass covers every slot. Items already at their limit are gone before any
            // draw, and slots left with nothing are removed, which gives a smaller pack. The sort
            // that follows runs once; because later eliminations only touch slots after the
            // current one, the slots with the fewest items are drawn before earlier draws can
            // empty them.
            EliminateConstrainedContentsFromPack(cardDataProvider, scratchPackDefinition, intermediatePlayerInventory, 0);
            
            // Sort slots by ascending number of items
            scratchPackDefinition.Slots.Sort((a, b) => SumSlotItems(a).CompareTo(SumSlotItems(b)));
            
            unopenedPack.PackTypeId = scratchPackDefinition.Name;                        
            // Slots.Count is reread on every pass because elimination can remove later slots while
            // the loop runs.
            for (int i = 0; i < scratchPackDefinition.Slots.Count; ++i)
            {
                var groupWithChance = scratchPackDefinition.Slots[i].SelectGroup(random);
                BoosterPackContents content = groupWithChance.SelectBoosterPackContent(random);
                unopenedPack.Contents.Add(content);

                AddBoosterPackContentToIntermediatePlayerInventory(intermediatePlayerInventory, content);
                // Passing i + 1 leaves the drawn slot and earlier ones alone and re-checks only
                // the slots still to be drawn. For example, a hero drawn in slot 0 disappears from
                // every later slot.
                EliminateConstrainedContentsFromPack(cardDataProvider, scratchPackDefinition, intermediatePlayerInventory,
                                                     i + 1);
            }
            
            return unopenedPack;
        }

        /// <summary>
        /// Heroes are counted by string id and cards by integer id, starting from 0 when absent. A
        /// non-numeric card id makes Convert.ToInt32 throw FormatException.
        /// </summary>
        private static void AddBoosterPackContentToIntermediatePlayerInventory(PlayerInventory intermediatePlayerInventory, BoosterPackContents boosterPackContent)
        {
            if (boosterPackContent.IsHero)
            {
                if (!intermediatePlayerInventory.Heroes.ContainsKey(boosterPackContent.Id))
                {
                    intermediatePlayerInventory.Heroes[boosterPackContent.Id] = 0;
                }
                ++intermediatePlayerInventory.Heroes[boosterPackContent.Id];
            }
            else
            {
                int cardId = Convert.ToInt32(boosterPackContent.Id);
                if (!intermediatePlayerInventory.Cards.ContainsKey(cardId))
                {
                    intermediatePlayerInventory.Cards[cardId] = 0;
                }
                ++intermediatePlayerInventory.Cards[cardId];
            }
        }

        /// <summary>
        /// Works on the slots from startSlot onward. It removes ineligible cards, any hero already
        /// present in the inventory, groups left with no items, and slots left with no groups.
        /// </summary>
        private static void EliminateConstrainedContentsFromPack(ICardDataProvider cardDataProvider, PackDefinition scratchDefinition, PlayerInventory intermediatePlayerInventory, int startSlot)
        {
            // Remove player-limited cards and owned heroes from the remaining slots.
            for (int i = startSlot; i < scratchDefinition.Slots.Count; ++i)
            {
                PackDefinitionSlot slot = scratchDefinition.Slots[i];
                
                // Iterate backwards as we are potentially removing items from a list inside the list we are iterating
                for (int j = slot.GroupsWithChance.Count - 1; j >= 0; j--)
                {
                    PackDefinitionGroupWithChance groupWithChance = slot.GroupsWithChance[j];
                    
                    // Check each card for player inventory interactions
                    for(int k = groupWithChance.Group.Cards.Count - 1; k >= 0; k--)
                    {
                        string card = groupWithChance.Group.Cards[k];
                        if (!EligibleAsReward(cardDataProvider, intermediatePlayerInventory, card))
                        {
                            // We are generating a pack from a Catalog entry
                            // they are treated as read-only objects so we 
                            // create a clone when limiting contents of a pack
                            groupWithChance.Group.Cards.RemoveAt(k);
                        }
                    }
                    
                    // Check each hero for player inventory interactions
                    for(int k = groupWithChance.Group.Heroes.Count - 1; k >= 0; k--)
                    {
                        var hero = groupWithChance.Group.Heroes[k];
                        // A hero is removed whenever its key is present, whatever its count.
                        if (intermediatePlayerInventory.Heroes.ContainsKey(hero))
                        {
                            // We are generating a pack from a Catalog entry
                            // they are treated as read-only objects so we 
                            // create a clone when limiting contents of a pack
                            groupWithChance.Group.Heroes.RemoveAt(k);
                        }
                    }

                    // Removing an empty group also removes its chance from the slot's sum in
                    // SelectGroup, so the remaining groups share the whole roll.
                    if (PackDefinitionGroupIsEmpty(groupWithChance.Group))
                    {
                        slot.GroupsWithChance.RemoveAt(j);
                    }
                }
                
                // Empty slots get evicted from the pack definition
                if (slot.GroupsWithChance.Count == 0)
                {
                    scratchDefinition.Slots.RemoveAt(i);
                    // Steps back so the slot that moved into index i is checked too.
                    i--;
                }
            }
        }

        private static bool PackDefinitionGroupIsEmpty(PackDefinitionGroup packDefGroup)
        {
            return packDefGroup.Cards.Count == 0 && packDefGroup.Heroes.Count == 0;
        }

        /// <summary>
        /// Counts ids across all groups of a slot and ignores chances; a group listed twice is
        /// counted twice.
        /// </summary>
        private static int SumSlotItems(PackDefinitionSlot slot)
        {
            int sum = 0;
            foreach (PackDefinitionGroupWithChance g in slot.GroupsWithChance)
            {
                sum += g.Group.Cards.Count;
                sum += g.Group.Heroes.Count;
            }
            return sum;
        }

        /// <summary>
        /// A card for which IsPveAwardable is false is always eligible, as is a card not yet in the
        /// inventory. Otherwise the held count must stay below GetMaxForCard: with a cap of 4, a
        /// count of 3 keeps the card and a count of 4 removes it.
        /// </summary>
        public static bool EligibleAsReward(ICardDataProvider cardDataProvider,
					                        PlayerInventory intermediatePlayerInventory,
					                        string card)
        {
            if (!cardDataProvider.IsPveAwardable(card))
            {
                return true;
            }

            int cardId = Convert.ToInt32(card);
            
            if (!intermediatePlayerInventory.Cards.ContainsKey(cardId))
            {
                return true;
            }

            return intermediatePlayerInventory.Cards[cardId] < cardDataProvider.GetMaxForCard(card);
        }
    }
}
