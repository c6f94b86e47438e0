/*
 * Matches IntModifiers whose GroupId equals the one given to the constructor.
 */
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Utilities;

namespace BravoNor.Engine
{
    /// <summary>
    /// Matches the modifiers of one group.
    /// </summary>
    public class GroupedIntModifierMatcher : IntModifierMatcher
    {
        private readonly string GroupId;

        public GroupedIntModifierMatcher(string groupId)
        {
            GroupId = groupId;
        }

        public bool Matches(IntModifier modifier)
        {
            // String == compares ordinally, and a null GroupId matches only null.
            return modifier.GroupId == GroupId;
        }
    }
}
