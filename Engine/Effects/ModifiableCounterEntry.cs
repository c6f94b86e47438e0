using BravoNor.Engine.Components;

namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// One grant in a ModifiableCounterGroup: who granted it and for how long.
    /// </summary>
    public class ModifiableCounterEntry
    {
        public int SourceId = -1;
        public EffectDuration Duration;
    }
}
