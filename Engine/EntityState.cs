using System.Collections.Generic;

namespace BravoNor.Engine
{
    /// <summary>
    /// A card's health, attack and special abilities at the time a record was written.
    /// </summary>
    public class EntityState
    {
        public int Health;
        public int Attack;
        public List<SpecialAbilityType> Abilities = new List<SpecialAbilityType>();
    }
}
