/*
 * Starts and stops a TurnInterruptTimer on a player around choose-target and superblock phases,
 * writing start and end records to History. Both phase kinds share the same start and end
 * handlers. A timer is added only for a player with TimedTurns and no TurnTimer, and removed only
 * if present, so an end phase with no running timer records nothing.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class TurnInterruptTimerSystem : EffectSystem
    {
        #region Injections

        [Inject]
        public EntityModel Model { private get; set; }
        [Inject]
        public History History { private get; set; }

        #endregion Injections

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<ChooseTargetPhaseStartEffect>(this.ProcessPhaseInterruptStartEffect);
            router.RegisterForEffect<ChooseTargetPhaseEndEffect>(this.ProcessPhaseInterruptEndEffect);
            router.RegisterForEffect<SuperblockPhaseStartEffect>(this.ProcessPhaseInterruptStartEffect);
            router.RegisterForEffect<SuperblockPhaseEndEffect>(this.ProcessPhaseInterruptEndEffect);
        }

        private void ProcessPhaseInterruptStartEffect(Effect effect)
        {
            Entity player = Model.GetEntityById(effect.PlayerId);
            if (ShouldAddTimer(player))
            {
                AddTimer(player);
            }
        }

        private static bool ShouldAddTimer(Entity player)
        {
            // Example: a player with TimedTurns and no TurnTimer gets a timer, while a player who
            // also has a TurnTimer, or who lacks TimedTurns, does not.
            return !player.HasComponent<TurnTimer>() && player.HasComponent<TimedTurns>();
        }

        private void ProcessPhaseInterruptEndEffect(Effect effect)
        {
            Entity player = Model.GetEntityById(effect.PlayerId);
            if (player.HasComponent<TurnInterruptTimer>())
            {
                RemoveTimer(player);
            }
        }

        private void AddTimer(Entity player)
        {
            // The component and its start record are added together, so each
            // StartInterruptTimerRecord stands for a timer added here.
            player.AddComponent<TurnInterruptTimer>();
            StartInterruptTimerRecord record = History.AddRecord<StartInterruptTimerRecord>();
            record.TargetId = player.Id;
        }

        private void RemoveTimer(Entity player)
        {
            // The end record is written only on this path, so it always follows an actual removal.
            player.RemoveComponent<TurnInterruptTimer>();
            EndInterruptTimerRecord record = History.AddRecord<EndInterruptTimerRecord>();
            record.TargetId = player.Id;
        }
    }
}
