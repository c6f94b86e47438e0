/*
 * At RevealPhaseStartEffect, walks the lanes in combat order, the players in each lane, and each
 * player's fighters. For every fighter that still carries FaceDown, it queues a RevealEffect after
 * the current effect group, followed by a request for state-check effects after that group. The
 * card itself is flipped later, by RevealSystem, when each RevealEffect is processed.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
    public class RevealPhaseSystem : EffectSystem
    {
        [Inject] public InstanceManager Instances { private get; set; }
        [Inject] public EffectCollection Effects { private get; set; }
        [Inject] public PlayableLocationEntityFinder LaneFinder { private get; set; }
        [Inject] public EntityModel Model { private get; set; }
        [Inject] public StateCheckEffectAdder StateCheckEffectAdder { private get; set; }
        
        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<RevealPhaseStartEffect>(ProcessEffect);
        }

        public void ProcessEffect(RevealPhaseStartEffect effect)
        {
            var lanes = LaneFinder.FindLaneEntitiesInCombatOrder();

            foreach (var laneEntity in lanes)
            {
                AddRevealEffectsForCardInLane(laneEntity);
            }
        }

        private void AddRevealEffectsForCardInLane(Entity laneEntity)
        {
            var lane = laneEntity.GetComponent<Lane>();
            // GetPlayersInLane is static on Lane and takes the component itself.
            var playerIds = Lane.GetPlayersInLane(lane);

            foreach (var playerId in playerIds)
            {
                AddRevealEffectsForEachPlayer(lane, playerId);
            }
        }

        private void AddRevealEffectsForEachPlayer(Lane lane, int playerId)
        {
            var cardIds = lane.GetFightersForPlayer(playerId);

            foreach (var cardId in cardIds)
            {
                AddRevealEffectForCard(cardId);
            }
        }

        private void AddRevealEffectForCard(int cardId)
        {
            var target = Model.GetEntityById(cardId);
            
            // Face-up fighters get no reveal effect, and RevealSystem checks FaceDown again when
            // the effect runs.
            if (target.HasComponent<FaceDown>())
            {
                AddRevealEffect(target);
            }
        }

        private void AddRevealEffect(Entity target)
        {
            var revealEffect = Instances.Acquire<RevealEffect>();
            revealEffect.TargetId = target.Id;

            // Each reveal adds its own state-check request, so a phase with three face-down
            // fighters makes three reveal effects and three state-check requests.
            Effects.AddAfterCurrentGroup(revealEffect);
            StateCheckEffectAdder.AddStateCheckEffectsAfterCurrentGroup();
        }
    }
}
