/*
 * Starts a turn timer for a player with TimedTurns at the start of a plant main, zombie main or
 * surprise phase, and removes it at a player phase end. Starting adds a TurnTimer component
 * stamped with the clock's current time, plus a StartTurnTimerRecord. Ending removes the component
 * and adds an EndTurnTimerRecord. Both records name the player. Players without TimedTurns are
 * skipped at both points.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Records;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
    public class TurnTimerSystem : EffectSystem
    {
        [Inject] public EntityModel Model { private get; set; }
        [Inject] public Clock Clock { private get; set; }
        [Inject] public History History { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<PlantMainPhaseStartEffect>(ProcessPhaseStartEffect);
            router.RegisterForEffect<ZombieMainPhaseStartEffect>(ProcessPhaseStartEffect);
            router.RegisterForEffect<SurprisePhaseStartEffect>(ProcessPhaseStartEffect);

            router.RegisterForEffect<PlayerPhaseEndEffect>(ProcessPhaseEndEffect);
        }

        private void ProcessPhaseStartEffect(Effect effect)
        {
            // The phase effects carry the player in PlayerId, and the entity found is used without
            // a null check.
            var player = Model.GetEntityById(effect.PlayerId);
            if (HasTimedTurns(player))
            {
                AddTurnTimer(player);
            }
        }

        private void ProcessPhaseEndEffect(Effect effect)
        {
            var player = Model.GetEntityById(effect.PlayerId);
            if (HasTimedTurns(player))
            {
                RemoveTurnTimer(player);
            }
        }

        private bool HasTimedTurns(Entity player)
        {
            return player.HasComponent<TimedTurns>();
        }

        private void AddTurnTimer(Entity player)
        {
            // AddComponent is used rather than GetOrAdd, so each phase start expects the previous
            // TurnTimer to have been removed by a phase end first.
            var turnTimer = player.AddComponent<TurnTimer>();
            turnTimer.StartTime = Clock.GetCurrentTime();
            var timerRecord = History.AddRecord<StartTurnTimerRecord>();
            timerRecord.TargetId = player.Id;
        }

        private void RemoveTurnTimer(Entity player)
        {
            player.RemoveComponent<TurnTimer>();
            var timerRecord = History.AddRecord<EndTurnTimerRecord>();
            timerRecord.TargetId = player.Id;
        }
    }
}
