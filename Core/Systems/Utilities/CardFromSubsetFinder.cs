/*
 * Picks a random card id from all card data that matches a subset. Every card is gathered into one
 * pooled list and filtered into a second one. Rng then chooses an index into the filtered list.
 * The lane overload also requires aquatic cards when the lane entity has a WaterTerrain component;
 * the other overload never does. Both return -1 when no card matches.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using System.Collections.Generic;

namespace BravoNor.Core.Systems.Utilities
{
    public class CardFromSubsetFinder
    {
        [Inject]
        public CardDataProvider CardDataMap { private get; set; }

        [Inject]
        public MtRandom Rng { private get; set; }

        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityModel Model { private get; set; }

        public int FindCard(string subset, int laneId)
        {
            // Looks the lane up by id, so laneId has to name a lane entity in the model.
            CardDataCriteria criteria = GetCriteria(subset, laneId);
            PoolableList<CardData> cards = FindCardsInSubset(criteria);
            int card = PickRandomGuid(cards);
            // The caller of FindCardsInSubset owns the filtered list and must return it, as done
            // here.
            Instances.Return(cards);
            return card;
        }

        public int FindCard(string subset)
        {
            CardDataCriteria criteria = GetCriteria(subset);
            PoolableList<CardData> cards = FindCardsInSubset(criteria);
            int card = PickRandomGuid(cards);
            Instances.Return(cards);
            return card;
        }

        private PoolableList<CardData> FindCardsInSubset(CardDataCriteria criteria)
        {
            PoolableList<CardData> allCardsToReturn = Instances.Acquire<PoolableList<CardData>>();
            CardDataMap.GetAllCards(allCardsToReturn);

            PoolableList<CardData> cardsInSubset = Instances.Acquire<PoolableList<CardData>>();
            foreach (CardData card in allCardsToReturn)
            {
                if (criteria.Matches(card))
                {
                    cardsInSubset.Add(card);
                }
            }
            Instances.Return(allCardsToReturn);
            return cardsInSubset;
        }

        private int PickRandomGuid(IList<CardData> cards)
        {
            // -1 tells the caller that nothing matched, for example a subset with no usable cards.
            if (cards.Count == 0)
            {
                return -1;
            }
            else
            {
                // Rng.Next is given the list count and its result is used as the index; the card's
                // Id is returned, not the card data.
                int cardIndex = Rng.Next(cards.Count);
                return cards[cardIndex].Id;
            }
        }

        private CardDataCriteria GetCriteria(string subset, int laneId)
        {
            Entity lane = Model.GetEntityById(laneId);
            return new CardDataCriteria()
            {
                Subset = subset,
                MustBeAquatic = lane.HasComponent<WaterTerrain>()
            };
        }

        private CardDataCriteria GetCriteria(string subset)
        {
            return new CardDataCriteria()
            {
                Subset = subset,
                MustBeAquatic = false
            };
        }
    }
}
