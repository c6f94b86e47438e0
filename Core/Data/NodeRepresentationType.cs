/*
 * How a node is displayed: nothing, a hero, a card, or a treasure chest, including special chest
 * variants with or without a hero.
 */
using BravoNor.Core.Annotations;

namespace BravoNor.Core.Data
{
    [ExcludeFromCodeCoverage]
    public enum NodeRepresentationType
    {
        None                            = 0,
        Hero                            = 1,
        Card                            = 2,
        TreasureChest                   = 3,
        SpecialTreasureChest            = 4,
        SpecialTreasureChestWithHero    = 5
    }
}
