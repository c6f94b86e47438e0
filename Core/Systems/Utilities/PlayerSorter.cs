/*
 * Orders a set of players so that those with a Zombies component come before all others, returning
 * the result in a pooled list that the caller owns.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using System.Collections.Generic;

namespace BravoNor.Core.Systems.Utilities {
    public class PlayerSorter {
        [Inject]
        public EntityModel Model { private get; set; }
        [Inject]
        public InstanceManager Instances { private get; set; }
        
        public PoolableList<Entity> GetPlayersSortedInCombatOrder(IEnumerable<int> playerIds) {
            var players = Instances.Acquire<PoolableList<Entity>>(true);

            foreach(var playerId in playerIds) {
                var playerEntity = Model.GetEntityById(playerId);
                if(playerEntity.HasComponent<Zombies>()) {
                    // Each Zombies player goes to the front, so they end up in reverse input
                    // order: ids A (no Zombies), B, C (both Zombies) yield C, B, A.
                    players.Insert(0, playerEntity);
                } else {
                    players.Add(playerEntity);
                }
            }

            // The list was acquired from the instance manager, so the caller is responsible for
            // returning it.
            return players;
        }

        public PoolableList<Entity> GetPlayersSortedInCombatOrder(Lane lane) {
            return GetPlayersSortedInCombatOrder(lane.GetActivePlayers());
        }
    }
}
