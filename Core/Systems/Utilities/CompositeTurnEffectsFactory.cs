/*
 * Combines several TurnEffectsFactory instances into one: CreateTurnEffects calls each child in
 * the order added and joins their effects into a single pooled list.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;
using BravoNor.Engine;

namespace BravoNor.Core.Systems.Utilities
{
    public class CompositeTurnEffectsFactory : TurnEffectsFactory
    {
        /// <summary>
        /// Children run in insertion order, and a factory added twice contributes its effects
        /// twice.
        /// </summary>
        private readonly List<TurnEffectsFactory> ChildFactories = new List<TurnEffectsFactory>();

        [Inject]
        public InstanceManager Instances { private get; set; }


        public void AddChild(TurnEffectsFactory child)
        {
            ChildFactories.Add(child);
        }

        public PoolableList<Effect> CreateTurnEffects()
        {
            PoolableList<Effect> effects = Instances.Acquire<PoolableList<Effect>>();

            foreach (TurnEffectsFactory childFactory in ChildFactories)
            {
                AddEffectsFromChild(childFactory, effects);
            }

            return effects;
        }

        private void AddEffectsFromChild(TurnEffectsFactory childFactory, System.Collections.Generic.List<Effect> effects)
        {
            PoolableList<Effect> childEffects = childFactory.CreateTurnEffects();
            effects.AddRange(childEffects);
            // The child's list is returned to the pool after its effects are copied, so each child
            // must hand back a pooled list.
            Instances.Return(childEffects);
        }
    }
}
