using BravoNor.Engine.Components.Data;

namespace BravoNor.Engine.Utilities
{
    /// <summary>
    /// Picks the modifiers of a ModifiableInt that are to be removed.
    /// </summary>
    public interface IntModifierMatcher
    {
        bool Matches(IntModifier modifier);
    }
}
