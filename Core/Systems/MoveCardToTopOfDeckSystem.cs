/*
 * At game start and at each turn start, applies scheduled deck reorders. Each entity with a
 * MoveCardToTopOfDeck component whose TurnNumber equals the current turn count moves its card, by
 * CardGuid, to the top of the deck of every player matching its PlayerQuery. One query context is
 * built from the triggering effect for all matches and returned to the pool afterwards. The
 * scheduling components are left in place.
 */
using System.Collections.Generic;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Systems
{
    public class MoveCardToTopOfDeckSystem : EffectSystem
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityFinder Finder { private get; set; }

        [Inject]
        public EntityModel Model { private get; set; }

         [Inject]
        public TurnCountGetter TurnCountGetter { private get; set; }

        private readonly EntityQuery PlayerQuery = new HasComponentQuery(typeof(Player));
        private readonly EntityQuery MoveCardToTopOfDeckQuery = new HasComponentQuery(typeof(MoveCardToTopOfDeck));

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<TurnStartEffect>(ProcessEffect);
            router.RegisterForEffect<StartGameEffect>(ProcessEffect);
        }

        private void ProcessEffect(Effect effect)
        {
            // Players are found once per effect and reused for each scheduled move.
            List<Entity> players = FindPlayers();
            int turnCount = this.TurnCountGetter.GetTurnCount();
            // The context must stay live until all matching is done, since every
            // PlayerQuery.Matches call reads it.
            EntityQueryContext context = effect.ToEntityQueryContext(Instances);
            ProcessMoveCardData(turnCount, players, context);
            Instances.Return(context);
        }

        private void ProcessMoveCardData(int turnCount, List<Entity> players, EntityQueryContext context)
        {
            foreach (Entity moveCard in Finder.FindEntities(MoveCardToTopOfDeckQuery))
            {
                ProcessMoveCardEntity(moveCard, turnCount, players, context);
            }
        }

        private List<Entity> FindPlayers()
        {
            return Finder.FindEntities(PlayerQuery);
        }

        private void ProcessMoveCardEntity(Entity moveCard, int turnCount,
                                           IEnumerable<Entity> players, EntityQueryContext context)
        {
            MoveCardToTopOfDeck moveDetails = moveCard.GetComponent<MoveCardToTopOfDeck>();

            // Only an exact turn match fires: a component for turn 3 does nothing on turns 2 or 4.
            if (turnCount == moveDetails.TurnNumber)
            {
                foreach (Entity player in players)
                {
                    if (moveDetails.PlayerQuery.Matches(player, context))
                    {
                        MoveCardToTopOfDeck(player, moveDetails);
                    }
                }
            }
        }

        private void MoveCardToTopOfDeck(Entity player, MoveCardToTopOfDeck data)
        {
            // The deck is reached through the player's DeckAssociation, and then MoveToTop
            // reorders its OrderedCardPool.
            var deckId = player.GetComponent<DeckAssociation>().DeckEntityId;
            OrderedCardPool deckCardPool = Model.GetEntityById(deckId).GetComponent<OrderedCardPool>();
            OrderedCardPoolSorter.MoveToTop(data.CardGuid, deckCardPool);
        }
    }
}
