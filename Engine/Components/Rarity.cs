/*
 * Holds an entity's rarity as a RarityValue, with no other data.
 */
namespace BravoNor.Engine.Components
{
    public class Rarity : BaseComponent
    {
        public RarityValue Value;
    }
}
