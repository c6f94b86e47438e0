using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
    /// <summary>
    /// Queues the next full turn when the game starts and again at every turn end. Each call to
    /// AddGroup makes a new group, and the order of the calls fixes the order of the turn: turn
    /// start, state checks, turn-start-complete, the factory's phase effects, then turn end. The
    /// queued TurnEndEffect is one of the two effects this system handles, so processing it queues
    /// the following turn.
    /// </summary>
    public class TurnSystem : EffectSystem
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EffectCollection Effects { private get; set; }

        [Inject]
        public TurnEffectsFactory EffectsFactory { private get; set; }

        [Inject]
        public TurnCountGetter TurnCountGetter { private get; set; }

        [Inject]
        public StateCheckEffectAdder StateCheckEffectAdder { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<StartGameEffect>(ProcessEffect);
            router.RegisterForEffect<TurnEndEffect>(ProcessEffect);
        }

        public void ProcessEffect(Effect effect)
        {
            AddTurnStartEffect();
            AddEffect<TurnStartCompleteEffect>();
            AddPhaseEffects();
            AddEffect<TurnEndEffect>();
        }

        private void AddTurnStartEffect()
        {
            // The turn number is read when the turn is queued, before any turn-end count changes
            // run.
            AddEffect<TurnStartEffect>().TurnCount = TurnCountGetter.GetTurnCount();
            // Called after the turn-start group is added and before TurnStartCompleteEffect, so
            // state checks come in between.
            StateCheckEffectAdder.AddStateCheckEffects();
        }

        private void AddPhaseEffects()
        {
            PoolableList<Effect> phaseEffects = EffectsFactory.CreateTurnEffects();
            foreach (Effect effect in phaseEffects)
            {
                // Each phase effect gets its own group.
                Effects.AddGroup(effect);
            }

            // Only the list goes back to the pool here; the effects in it now belong to the
            // collection.
            Instances.Return(phaseEffects);
        }
    
        private T AddEffect<T>() where T : Effect
        {
            T effect = Instances.Acquire<T>();
            Effects.AddGroup(effect);
            return effect;
        }
    }
}
