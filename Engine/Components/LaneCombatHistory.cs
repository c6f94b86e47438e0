using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// What a card did in lane combat: the cards it may have killed, and whether one of them died.
    /// </summary>
    public class LaneCombatHistory : BaseComponent
    {
        public List<int> PotentialVictims = new List<int>();
        public bool KilledACard;

        public void Reset()
        {
            PotentialVictims.Clear();
            KilledACard = false;
        }
    }
}
