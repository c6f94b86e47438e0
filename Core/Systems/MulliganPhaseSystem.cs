/*
 * At game start, sets up the mulligan phase when at least one player has a Mulligan component.
 * With none, this handler queues nothing, shuffles included. Groups are added in a fixed order:
 * one prepopulate group per mulligan player's deck, then a single group holding the start and
 * blocking effects, then one shuffle group per deck flagged ShuffleAtStartOfGame.
 */
using System.Collections.Generic;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Systems
{
    /// <summary>
    /// This system encapsulates the effects necessary to support the Mulligan Phase action.
    /// </summary>
    public class MulliganPhaseSystem : EffectSystem
    {
        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        [Inject]
        public EffectCollection EffectCollection { private get; set; }

        [Inject]
        public PlayerEntityFinder PlayerEntityFinder { private get; set; }

        [Inject]
        public EntityFinder EntityFinder { private get; set; }

        [Inject]
        public EntityModel Model { private get; set; }

        private readonly EntityQuery DeckQuery = new HasComponentQuery(typeof(Deck));

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<StartGameEffect>(ProcessEffect);
        }

        public void ProcessEffect(StartGameEffect effect)
        {
            List<Entity> playersWithMulligan = this.GetPlayersWithMulligan();

            // If any of the players has a mulligan action, go ahead and add both blocks of effects since they will be triggered together.
            if (playersWithMulligan.Count > 0)
            {
                var setupEffects = this.InstanceManager.Acquire<MulliganPhaseStartEffect>(false);
                // Both effects are acquired before the prepopulate groups are added but queued
                // after them, so prepopulation comes ahead of the phase in the collection's order.
                var blockingEffect = this.InstanceManager.Acquire<MulliganPhaseBlockingEffect>(false);

                this.PreopulateDecksForPlayers(playersWithMulligan);

                this.EffectCollection.AddGroup(new Effect[]{setupEffects, blockingEffect});

                this.AddShuffleDeckEffects();
            }
        }

        private void PreopulateDecksForPlayers(IEnumerable<Entity> playersWithMulligan)
        {
            // Prepopulate New Deck Pools
            foreach (Entity player in playersWithMulligan)
            {
                this.PreopulateDeckForPlayer(player);
            }
        }

        private void PreopulateDeckForPlayer(Entity player)
        {
            // Each deck is prepopulated with as many cards as the player's hand draws at first,
            // read from the hand's DrawConfig: an InitialDrawsFromDeck of 7 creates 7.
            Entity deckEntity = PlayerUtils.GetDeckEntityFromPlayer(player, this.Model);
            Entity handEntity = PlayerUtils.GetHandEntityFromPlayer(player, Model);
            DrawConfig handConfig = handEntity.GetComponent<DrawConfig>();
            this.AddPreopulateDeckEffect(deckEntity, handConfig);  
        }

        private void AddPreopulateDeckEffect(Entity deckEntity, DrawConfig handConfig)
        {
            // Each prepopulate effect forms its own single-effect group and targets the deck
            // entity.
            var prepopulate = InstanceManager.Acquire<PrepopulateCardPoolEffect>(true);
            prepopulate.TargetId = deckEntity.Id;
            prepopulate.NumCardsToCreate = handConfig.InitialDrawsFromDeck;
            this.EffectCollection.AddGroup(new Effect[]{prepopulate});
        }

        private List<Entity> GetPlayersWithMulligan()
        {
            return PlayerEntityFinder.FindPlayerEntitiesWithComponent(typeof (Mulligan));
        }

        /// <summary>
        /// Public and independent of mulligan state; from ProcessEffect it is reached only when a
        /// mulligan player exists. It scans every entity with a Deck component, not just the decks
        /// of mulligan players.
        /// </summary>
        public void AddShuffleDeckEffects()
        {
            var deckEntities = EntityFinder.FindEntities(DeckQuery);

            foreach (Entity deckEntity in deckEntities)
            {
                if (deckEntity.GetComponent<Deck>().ShuffleAtStartOfGame)
                {
                    this.AddShuffleDeckEffect(deckEntity);
                }
            }
        }

        private void AddShuffleDeckEffect(Entity deckEntity)
        {
            // Each shuffle is queued as its own group, after everything ProcessEffect added before
            // it.
            var shuffle = InstanceManager.Acquire<ShuffleCardPoolEffect>(false);
            shuffle.TargetId = deckEntity.Id;
            this.EffectCollection.AddGroup(new Effect[]{shuffle});
        }
    }
}
