using System.Collections.Generic;

namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// Carries its own list of selected target ids plus an order value.
    /// </summary>
    public class PlayCardEffect : Effect
    {
        public List<int> SelectedTargetIds = new List<int>();
        public int OrderInTargetLocation;
    }
}
