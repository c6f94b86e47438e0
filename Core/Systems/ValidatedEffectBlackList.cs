/*
 * Lists the effect types that EffectEntityValidator lets through without running the trigger and
 * target checks. Those checks are skipped, but the entity still has to exist.
 */
namespace BravoNor.Core.Systems
{
    using System;
    using System.Collections.Generic;

    using BravoNor.Engine;
    using BravoNor.Engine.Effects;

    public static class ValidatedEffectBlackList
    {
        public static bool RequiresValidation(Effect effect)
        {
            // GetType gives the exact runtime type, so subclasses of the listed types are not
            // matched and still require validation.
            return !BlackListedEffects.Contains(effect.GetType());
        }

        /// <summary>
        /// Four types, searched linearly on each call.
        /// </summary>
        private static readonly List<Type> BlackListedEffects = new List<Type>()
        {
            typeof(RedirectAbilityStartEffect),
            typeof(SelectTargetEffect),
            typeof(TriggeredAbilityStartEffect),
            typeof(TriggeredAbilityEndEffect)
        };
    }
}
