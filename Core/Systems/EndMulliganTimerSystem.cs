/*
 * When the mulligan phase ends, removes the TurnTimer component from every player that has one. It
 * writes a single EndMulliganTimerRecord, but only if at least one such player exists.
 */
namespace BravoNor.Core.Systems
{
    using System.Collections.Generic;

    using BravoNor.Core.Systems.Utilities;
    using BravoNor.Engine;
    using BravoNor.Engine.Components;
    using BravoNor.Engine.Effects;
    using BravoNor.Engine.Records;

    public class EndMulliganTimerSystem : EffectSystem
    {
        [Inject]
        public History History
        {
            private get;
            set;
        }

        [Inject]
        public PlayerEntityFinder PlayerFinder
        {
            private get;
            set;
        }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<MulliganPhaseEndEffect>(this.HandleMulliganEnd);
        }

        private void HandleMulliganEnd(MulliganPhaseEndEffect effect)
        {
            List<Entity> timedPlayers = this.PlayerFinder.FindPlayerEntitiesWithComponent(typeof(TurnTimer));

            if (this.ShouldEndTimer(timedPlayers))
            {
                this.EndTimer(timedPlayers);
            }
        }

        /// <summary>
        /// The record is added once before removal, not once per player.
        /// </summary>
        private void EndTimer(IEnumerable<Entity> players)
        {
            this.History.AddRecord<EndMulliganTimerRecord>();

            foreach (Entity player in players)
            {
                player.RemoveComponent<TurnTimer>();
            }
        }

        /// <summary>
        /// With no timed players, nothing is removed and no record is written.
        /// </summary>
        private bool ShouldEndTimer(ICollection<Entity> timedPlayers)
        {
            return timedPlayers.Count > 0;
        }
    }
}
