/*
 * Builds one turn's effect list for every player of faction TFaction. Each player gets any
 * registered pre-effects in registration order, then a TBlockingEffectType, then a
 * PlayerPhaseEndEffect, each taken from the pool and tagged with that player's entity id. The
 * player query is built once per factory and reused on every call.
 */
using System;
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Systems.Utilities {
    public class PlayerPhaseEffectsFactory<TFaction, TBlockingEffectType> : TurnEffectsFactory
        where TFaction : Faction
        where TBlockingEffectType : Effect {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityFinder Finder { private get; set; }

        /// <summary>
        /// Filled through AddPreEffectType. A type added later affects only the lists created after
        /// it was added.
        /// </summary>
        private readonly List<Type> PreEffectTypes = new List<Type>();
        /// <summary>
        /// Built with new rather than from the pool and never returned, because the same query
        /// serves every CreateTurnEffects call.
        /// </summary>
        private readonly EntityQuery PlayerQuery = CreatePlayerQuery();

		public PoolableList<Effect> CreateTurnEffects() {
            var effects = Instances.Acquire<PoolableList<Effect>>();
            // Effects are grouped per player. For example, two players and one pre-effect type
            // give six effects: pre, blocking and end for the first player, then the same three
            // for the second.
            var players = Finder.FindEntities(PlayerQuery);
            foreach (var player in players) {
                AddEffectsForPlayer(player, effects);
            }
            return effects;
        }

        public void AddPreEffectType<T>() where T : Effect {
            PreEffectTypes.Add(typeof(T));
        }

        private static EntityQuery CreatePlayerQuery() {
            var query = new CompositeAllQuery();
            query.AddQuery(new HasComponentQuery(typeof(Player)));
            query.AddQuery(new HasComponentQuery(typeof(TFaction)));
            return query;
        }

        private void AddEffectsForPlayer(Entity player, ICollection<Effect> effects) {
            int playerId = player.Id;
            AddPreEffects(effects, playerId);
            AddEffect(typeof(TBlockingEffectType), effects, playerId);
            AddEffect(typeof(PlayerPhaseEndEffect), effects, playerId);
        }

        private void AddPreEffects(ICollection<Effect> effects, int targetId) {
            foreach (var effectType in PreEffectTypes) {
                AddEffect(effectType, effects, targetId);
            }
        }

        private void AddEffect(Type effectType, ICollection<Effect> effects, int targetId) {
            // Acquire by Type returns object; AddPreEffectType and the TBlockingEffectType
            // constraint both restrict registered types to Effect.
            Effect effect = (Effect)Instances.Acquire(effectType);
            effect.PlayerId = targetId;
            effects.Add(effect);
        }
    }
}
