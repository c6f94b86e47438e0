using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The named triggered abilities (NamedTriggeredAbility values as ints) a card shows.
    /// </summary>
    public class ShowTriggeredIcon : BaseComponent
    {
        public List<int> NamedAbilities = new List<int>();
    }
}
