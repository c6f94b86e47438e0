/*
 * Maps each grantable ability enum value to its component type and back again. The forward lookup
 * indexes a dictionary. The reverse lookup scans every entry and compares against the component's
 * exact runtime type.
 */
using System;
using System.Collections.Generic;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public class GrantableAbilityTypeUtils
    {
        static readonly Dictionary<GrantableAbilityType, Type> TypeToComponent = new Dictionary<GrantableAbilityType, Type>
        {
            {GrantableAbilityType.DamageImmunity, typeof (DamageImmunity)},
            {GrantableAbilityType.Deadly, typeof (Deadly)},
            {GrantableAbilityType.Frenzy, typeof (Frenzy)},
            {GrantableAbilityType.Truestrike, typeof (Truestrike)},
            {GrantableAbilityType.Strikethrough, typeof (Strikethrough)},
            {GrantableAbilityType.Afterlife, typeof (Afterlife)},
            {GrantableAbilityType.MinHealth, typeof (MinHealth)},
            {GrantableAbilityType.GrantNoExtraAttacks, typeof (NoExtraAttacks)},
            {GrantableAbilityType.GravestoneSpy, typeof (GravestoneSpy)},
        };

        public static Type GetComponentType(GrantableAbilityType type)
        {
            // Values that are not in the table, such as None, make the dictionary indexer throw
            // KeyNotFoundException.
            return TypeToComponent[type];
        }

        public static GrantableAbilityType GetTypeFromComponent(GrantableAbility component)
        {
            foreach(var keyValuePair in TypeToComponent)
            {
                // The match is on the exact type, so a subclass of a mapped component is not found
                // and gives None.
                if (keyValuePair.Value == component.GetType())
                {
                    return keyValuePair.Key;
                }
            }
            return GrantableAbilityType.None;
        }
    }
}
