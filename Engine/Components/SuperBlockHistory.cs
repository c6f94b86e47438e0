using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Whether the player blocked each group of damage effects (by EffectGroupId) it was hit by.
    /// </summary>
    public class SuperBlockHistory : BaseComponent
    {
        public Dictionary<int, bool> Rolls = new Dictionary<int, bool>();

        public bool HasRolled(int effectGroupId)
        {
            return Rolls.ContainsKey(effectGroupId);
        }

        /// <summary>
        /// Gives false for a group that was not rolled.
        /// </summary>
        public bool GetRoll(int effectGroupId)
        {
            bool blocked;
            return Rolls.TryGetValue(effectGroupId, out blocked) && blocked;
        }

        public void RecordRoll(int effectGroupId, bool blocked)
        {
            Rolls[effectGroupId] = blocked;
        }
    }
}
