/*
 * Finds player entities by building component queries from pooled instances and running them
 * through EntityFinder, then returning each query to the pool once the results are in. Faction
 * lookups map FactionType to the Plants or Zombies component. Opponent and first-player lookups
 * take the first match, or -1 when there is none. String ids are matched by scanning every
 * entity's Player Guid.
 */
using System;
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Systems.Utilities {
    public class PlayerEntityFinder {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityFinder Finder { private get; set; }

        [Inject]
        public EntityModel EntityModel { private get; set; }

        public virtual List<Entity> FindPlayerEntities() {
            // GetInstance takes the query from the pool, and RunAndReturnQueryResults hands it
            // back.
            var query = HasComponentQuery.GetInstance<Player>(Instances);
            return RunAndReturnQueryResults(query);
        }

        public virtual List<Entity> FindPlayerEntitiesOfFaction(FactionType faction) {
            switch (faction) {
                case FactionType.Plants:
                    return FindPlayerEntitiesWithComponent(typeof(Plants));
                case FactionType.Zombies:
                    return FindPlayerEntitiesWithComponent(typeof(Zombies));
                default:
                    // Any faction other than Plants or Zombies returns every player, with no
                    // faction filter.
                    return FindPlayerEntities();
            }
        }

        /// <summary>
        /// Accepts any component type, not only factions; LocalEndMulliganService passes Mulligan
        /// to find players still mulliganing.
        /// </summary>
        public virtual List<Entity> FindPlayerEntitiesWithComponent(Type factionComponentType) {
            var queries = Instances.Acquire<CompositeAllQuery>();
            var playerQuery = HasComponentQuery.GetInstance<Player>(Instances);
            var factionQuery = Instances.Acquire<HasComponentQuery>();
            factionQuery.ComponentType = factionComponentType;
            queries.AddQuery(playerQuery);
            queries.AddQuery(factionQuery);
            return RunAndReturnQueryResults(queries);
        }

        private List<Entity> RunAndReturnQueryResults(EntityQuery query) {
            var result = Finder.FindEntities(query);
            Instances.Return(query);
            return result;
        }

        public virtual int GetOpponentId(FactionType givenPlayerFaction) {
            // Every faction other than Plants maps to Plants. For example, both Zombies and an
            // unrecognized faction look for Plants players.
            var otherFactionType = givenPlayerFaction == FactionType.Plants ? FactionType.Zombies : FactionType.Plants;
            var otherPlayers = FindPlayerEntitiesOfFaction(otherFactionType);
            // -1 marks that no opponent was found; with several matches, the first result is used.
            if (otherPlayers.Count <= 0) {
                return -1;
            }
            return otherPlayers[0].Id;
        }

        public virtual int FindFirstPlayerOfFaction(Type factionType) {
            var playerEntities = FindPlayerEntitiesWithComponent(factionType);
            return playerEntities.Count == 0 ? -1 : playerEntities[0].Id;
        }

        public virtual Entity FindFirstPlayerEntityOfFaction(Type factionType) {
            var id = FindFirstPlayerOfFaction(factionType);
            // With no match, -1 is passed on to GetEntityById as the id.
            return EntityModel.GetEntityById(id);
        }

        public virtual int FindPlayerEntityIdByStringId(string playerId) {
            foreach (var entity in EntityModel.GetAllEntities()) {
                if (!IsPlayerWithId(entity, playerId)) {
                    continue;
                }
                return entity.Id;
            }
            return -1;
        }

        private bool IsPlayerWithId(Entity entity, string playerId) {
            var player = entity.GetComponent<Player>();
            // Players are matched on the Player component's Guid string, and entities without a
            // Player component are skipped.
            return player != null && playerId == player.Guid;
        }
    }
}
