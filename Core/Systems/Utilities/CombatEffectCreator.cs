/*
 * Produces combat effects, mostly by delegating to FighterDamageEffectCreator. For a whole lane,
 * it asks PlayerSorter for the players in combat order. For each player it collects the effects of
 * that player's fighters in the lane into one pooled list. The result is grouped by player in that
 * order, and by each player's fighter list order within a group. Intermediate pooled lists are
 * returned to InstanceManager once their contents are copied.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Systems.Utilities
{
    public class CombatEffectCreator
    {
        [Inject]
        public EntityModel Entities { private get; set; }

        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        [Inject]
        public PlayerSorter PlayerSorter { private get; set; }

        [Inject]
        public FighterDamageEffectCreator FighterDamageEffectCreator { private get; set; }


        public virtual PoolableList<Effect> CreateEffectsForFighter(int fighterId)
        {
            return FighterDamageEffectCreator.CreateEffectsForFighter(fighterId);
        }

        public virtual PoolableList<Effect> CreateEffectsForFighterInLane(Entity fighter, int laneId)
        {
            return FighterDamageEffectCreator.CreateEffectsForFighterInLane(fighter, laneId);
        }

        public virtual PoolableList<Effect> CreateEffectsForAttackingInLane(int sourceCardId, int laneId, int damage)
        {
            return FighterDamageEffectCreator.CreateEffectsForAttackingInLane(sourceCardId, laneId, damage);
        }

        public virtual PoolableList<Effect> CreateCombatEffectsForLane(int laneId)
        {
            // The caller receives this pooled list and is responsible for returning it.
            PoolableList<Effect> effectList = InstanceManager.Acquire<PoolableList<Effect>>();

            Lane lane = Entities.GetComponentByEntityId<Lane>(laneId);
            PoolableList<Entity> players = PlayerSorter.GetPlayersSortedInCombatOrder(lane);

            foreach (Entity player in players)
            {
                System.Collections.Generic.List<int> fighters = lane.GetFightersForPlayer(player.Id);
                CreateEffectsForFighters(laneId, fighters, effectList);
            }

            // The sorted player list is pooled, so it is returned after the loop; the fighters
            // themselves were read from the lane.
            InstanceManager.Return(players);
            return effectList;
        }

        private void CreateEffectsForFighters(int laneId, System.Collections.Generic.IEnumerable<int> fighters, System.Collections.Generic.List<Effect> effectList)
        {
            foreach (int fighterId in fighters)
            {
                Entity fighter = Entities.GetEntityById(fighterId);
                PoolableList<Effect> effects = FighterDamageEffectCreator.CreateEffectsForFighterInLane(fighter, laneId);
                // The effects are copied out before the per-fighter list goes back to the pool.
                effectList.AddRange(effects);
                InstanceManager.Return(effects);
            }
        }
    }
}
