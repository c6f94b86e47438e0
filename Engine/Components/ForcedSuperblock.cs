using System;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// On turn TurnNumber the first blockable hit on the player of FactionType (the faction component
    /// type) fills the block meter and draws CardToDrawId.
    /// </summary>
    public class ForcedSuperblock : BaseComponent
    {
        public Type FactionType;
        public int TurnNumber;
        public int CardToDrawId = -1;
    }
}
