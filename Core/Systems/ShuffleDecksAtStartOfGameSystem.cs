/*
 * At StartGameEffect, finds every entity with a Deck component. For each deck whose
 * ShuffleAtStartOfGame is set, it adds a ShuffleCardPoolEffect targeting that deck as its own
 * effect group. The query instance is taken from the InstanceManager pool and returned to it.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Systems
{
    public class ShuffleDecksAtStartOfGameSystem : EffectSystem
    {
        [Inject] public InstanceManager InstanceManager { private get; set; }
        [Inject] public EntityFinder EntityFinder { private get; set; }
        [Inject] public EffectCollection EffectCollection { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<StartGameEffect>(ProcessEffect);
        }

        public void ProcessEffect(StartGameEffect effect)
        {
            var deckQuery = HasComponentQuery.GetInstance<Deck>(InstanceManager);
            var foundDecks = EntityFinder.FindEntities(deckQuery);

            foreach (var deckEntity in foundDecks)
            {
                var deckComponent = deckEntity.GetComponent<Deck>();

                if (deckComponent.ShuffleAtStartOfGame)
                {
                    AddShuffleDeckEffect(deckEntity);
                }
            }
            
            // The query goes back to the pool only after the loop has finished with the found
            // decks.
            InstanceManager.Return(deckQuery);
        }

        private void AddShuffleDeckEffect(Entity deckEntity)
        {
            var shuffleEffect = InstanceManager.Acquire<ShuffleCardPoolEffect>();
            shuffleEffect.TargetId = deckEntity.Id;
            
            // Each qualifying deck gets a separate group, so two flagged decks give two groups of
            // one shuffle effect each.
            EffectCollection.AddGroup(shuffleEffect);
        }
    }
}
