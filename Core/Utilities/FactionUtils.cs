/*
 * Maps between the two factions, their FactionType values and their component class types. The
 * model is binary: an entity without a Plants component is Zombies. An enum value other than
 * Zombies maps to the Plants type.
 */
using System;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public class FactionUtils
    {
        /// <summary>
        /// Only Zombies maps to Plants, and every other FactionType value maps to Zombies.
        /// </summary>
        public static FactionType GetOpposingFaction(FactionType factionType)
        {
            return factionType == FactionType.Zombies ? FactionType.Plants : FactionType.Zombies;
        }

        /// <summary>
        /// Here any value other than Zombies gives typeof(Plants). The entity overload below
        /// instead defaults to Zombies.
        /// </summary>
        public static Type GetFactionClassType(FactionType factionType)
        {
            return factionType == FactionType.Zombies ? typeof(Zombies) : typeof(Plants);
        }

        public static FactionType GetFactionType(EntityModel entityModel, int entityId)
        {
            var entity = entityModel.GetEntityById(entityId);
            return GetFactionType(entity);
        }

        /// <summary>
        /// The entity must not be null. Lacking Plants, including having no faction component at
        /// all, reads as Zombies.
        /// </summary>
        public static FactionType GetFactionType(Entity entity)
        {
            return entity.HasComponent<Plants>() ? FactionType.Plants : FactionType.Zombies;
        }

        public static Type GetFactionClassType(Entity entity)
        {
            return entity.HasComponent<Plants>() ? typeof(Plants) : typeof(Zombies);
        }
    }
}
