using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Extra attacks of a card with it are cancelled.
    /// </summary>
    public class NoExtraAttacks : GrantableAbility
    {
        /// <summary>
        /// The source of the first counter that has one, or -1.
        /// </summary>
        public int GetFirstValidSourceId()
        {
            foreach (ModifiableCounterEntry entry in Counters.Entries)
            {
                if (entry.SourceId != -1)
                {
                    return entry.SourceId;
                }
            }
            return -1;
        }
    }
}
