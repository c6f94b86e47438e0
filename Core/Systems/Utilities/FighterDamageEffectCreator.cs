/*
 * Builds the damage effects of fighter attacks. CreateEffectsForFighter walks the lanes the
 * fighter stands in, and for each lane CreateEffectsForFighterInLane reads the fighter's attack
 * through GetAttack. When that attack is above zero, it hands the amount to
 * CreateEffectsForAttackingInLane, which finds the source owner's opponents and adds one
 * DamageEffect per hit. Each call of CreateEffectsForAttackingInLane takes a new EffectGroupId, so
 * a fighter standing in two lanes gives two groups.
 */
using System.Collections.Generic;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Systems.Utilities
{
    /// <summary>
    /// The damage of an attack in a lane. Against each opponent it hits the front fighter that
    /// opponent has in the lane, or the opponent's hero when there is none; with Strikethrough it
    /// hits every fighter of the opponent there and the hero. The hits of one attack share an
    /// EffectGroupId. Every list comes from the pool and belongs to the caller.
    /// </summary>
    public class FighterDamageEffectCreator
    {
        [Inject]
        public EntityModel Entities { private get; set; }

        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityFinder Finder { private get; set; }

        [Inject]
        public AttackCalculator AttackCalculator { private get; set; }

        /// <summary>
        /// The fighter attacks in each lane it stands in.
        /// </summary>
        public virtual PoolableList<Effect> CreateEffectsForFighter(int fighterId)
        {
            // Acquired before any check, so the caller always gets a list to return to the pool,
            // even when the fighter is missing or stands in no lane.
            PoolableList<Effect> effects = Instances.Acquire<PoolableList<Effect>>();
            Entity fighter = Entities.GetEntityById(fighterId);
            LaneElement laneElement = fighter != null ? fighter.GetComponent<LaneElement>() : null;
            if (laneElement == null)
            {
                return effects;
            }
            foreach (int laneId in laneElement.LaneIds)
            {
                // Each lane's list is copied in and returned at once. Its SortingIndex values
                // start again at 0, so two lanes with two hits each give 0, 1, 0, 1 in the merged
                // list.
                PoolableList<Effect> laneEffects = CreateEffectsForFighterInLane(fighter, laneId);
                effects.AddRange(laneEffects);
                Instances.Return(laneEffects);
            }
            return effects;
        }

        /// <summary>
        /// A fighter that is face down, slowed or without attack deals no damage.
        /// </summary>
        public virtual PoolableList<Effect> CreateEffectsForFighterInLane(Entity fighter, int laneId)
        {
            // Example: attack 3 against one opponent whose front fighter is A gives one
            // DamageEffect on A for 3; attack 0 gives none.
            int damage = GetAttack(fighter);
            if (damage <= 0)
            {
                // An empty pooled list rather than null lets callers AddRange and Return without a
                // check.
                return Instances.Acquire<PoolableList<Effect>>();
            }
            return CreateEffectsForAttackingInLane(fighter.Id, laneId, damage);
        }

        public virtual PoolableList<Effect> CreateEffectsForAttackingInLane(int sourceCardId, int laneId, int damage)
        {
            PoolableList<Effect> effects = Instances.Acquire<PoolableList<Effect>>();
            Lane lane = Entities.GetComponentByEntityId<Lane>(laneId);
            // Checked before NextEffectGroupId, so an unknown lane uses up no group id.
            if (lane == null)
            {
                return effects;
            }

            Entity source = Entities.GetEntityById(sourceCardId);
            bool strikethrough = EntityUtils.HasGrantableAbility<Strikethrough>(source);
            int effectGroupId = Entities.NextEffectGroupId();
            PoolableList<Entity> opponents = FindOpponents(EntityUtils.GetOwnerId(source));
            foreach (Entity opponent in opponents)
            {
                if (strikethrough)
                {
                    // Null when this opponent has no fighters in the lane; the hero is still hit
                    // on the next step.
                    List<int> fighterIds = lane.GetFightersForPlayer(opponent.Id);
                    if (fighterIds != null)
                    {
                        foreach (int fighterId in fighterIds)
                        {
                            AddDamageEffect(effects, sourceCardId, fighterId, laneId, damage, effectGroupId);
                        }
                    }
                    AddDamageEffect(effects, sourceCardId, opponent.Id, laneId, damage, effectGroupId);
                }
                else
                {
                    // -1 means the opponent has no fighter in the lane, so the opponent's hero
                    // takes the hit.
                    int frontFighterId = lane.GetFrontFighterForPlayer(opponent.Id);
                    AddDamageEffect(effects, sourceCardId, frontFighterId != -1 ? frontFighterId : opponent.Id, laneId, damage, effectGroupId);
                }
            }
            // Only the opponents list goes back to the pool; the effects list belongs to the
            // caller.
            Instances.Return(opponents);
            return effects;
        }

        private int GetAttack(Entity fighter)
        {
            // Face-down or slowed fighters count as 0 attack, which CreateEffectsForFighterInLane
            // turns into no effects.
            if (fighter == null || fighter.HasComponent<FaceDown>() || fighter.HasComponent<Slowed>())
            {
                return 0;
            }
            Attack attack = fighter.GetComponent<Attack>();
            return attack != null ? AttackCalculator.CalculateAttack(attack) : 0;
        }

        private PoolableList<Entity> FindOpponents(int playerId)
        {
            // The query is pooled and returned right after the search;
            // CreateEffectsForAttackingInLane returns the opponents list it yields.
            OpponentQuery query = Instances.Acquire<OpponentQuery>();
            query.SourcePlayerId = playerId;
            PoolableList<Entity> opponents = Finder.FindEntities(query);
            Instances.Return(query);
            return opponents;
        }

        private void AddDamageEffect(List<Effect> effects, int sourceId, int targetId, int laneId, int damage, int effectGroupId)
        {
            DamageEffect effect = Instances.Acquire<DamageEffect>();
            effect.SourceId = sourceId;
            effect.TargetId = targetId;
            effect.LaneId = laneId;
            effect.DamageAmount = damage;
            effect.EffectGroupId = effectGroupId;
            // Reading Count before Add numbers the hits in the order they are added: with
            // Strikethrough against fighters A and B, A gets 0, B gets 1 and the hero 2.
            effect.SortingIndex = effects.Count;
            effects.Add(effect);
        }
    }
}
