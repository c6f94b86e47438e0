/*
 * Evaluates a player-info condition by locating the first player of the condition's faction and
 * matching the condition's query against that player entity. The faction value is turned into a
 * class type, PlayerEntityFinder turns that type into an entity id, and the model supplies the
 * entity.
 */
using System;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Utilities;
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Systems.Utilities {
    public class PlayerInfoConditionEvaluator : ConditionEvaluator {
        [Inject]
        public PlayerEntityFinder PlayerEntityFinder { private get; set; }
        [Inject]
        public EntityModel EntityModel { private get; set; }

        public bool Evaluate(Condition condition, Entity effectEntity, EntityQueryContext context) {
            // Only PlayerInfoCondition is accepted; any other type throws InvalidCastException.
            var playerInfoCondition = (PlayerInfoCondition)condition;
            var entity = GetEntityFromCondition(playerInfoCondition);
            return playerInfoCondition.Query.Matches(entity, context);
        }

        private Entity GetEntityFromCondition(PlayerInfoCondition playerInfoCondition) {
            Type factionClass = FactionUtils.GetFactionClassType(playerInfoCondition.Faction);
            // When several players share the faction, only the first one found is checked.
            int playerEntityId = PlayerEntityFinder.FindFirstPlayerOfFaction(factionClass);
            return EntityModel.GetEntityById(playerEntityId);
        }
    }
}
