using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Utilities;

namespace BravoNor.Engine
{
    /// <summary>
    /// Matches the modifiers that end with the current turn (Turn or EndOfTurn duration).
    /// </summary>
    public class ExpiredIntModifierMatcher : IntModifierMatcher
    {
        public bool Matches(IntModifier modifier)
        {
            return modifier.Duration == EffectDuration.Turn || modifier.Duration == EffectDuration.EndOfTurn;
        }
    }
}
