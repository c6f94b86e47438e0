/*
 * On every turn end, queues an EndOfTurnBlockingEffect after the current effect group, but only
 * while the AI context reports a simulation depth above zero. At depth zero, turn ends pass
 * through with nothing added.
 */
using BravoNor.Core.AI;
using BravoNor.Engine;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
    public class EndOfTurnBlockForAiSystem : EffectSystem
    {
        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        [Inject]
        public AiContext AiContext { private get; set; }

        [Inject]
        public EffectCollection EffectCollection { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<TurnEndEffect>(ProcessEffect);
        }

        public void ProcessEffect(TurnEndEffect effect)
        {
            if (AiContext.GetSimulationDepth() > 0)
                QueueBlockingEffect();
        }

        private void QueueBlockingEffect()
        {
            var blockingEffect = InstanceManager.Acquire<EndOfTurnBlockingEffect>();
            // The effect is added after the current group rather than into it, so it follows the
            // effects already grouped with this turn end.
            EffectCollection.AddAfterCurrentGroup(blockingEffect);
        }
    }
}
