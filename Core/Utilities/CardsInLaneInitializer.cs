/*
 * Places the cards a node config lists per lane onto the board at setup. Lane entry i goes to the
 * i-th lane entity found. Each card is created from its id and owned by the player whose faction
 * component matches the card's. It is then played into the lane and turned face down if the helper
 * allows.
 */
using System;
using BravoNor.Core.AI;
using BravoNor.Core.Data;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public class CardsInLaneInitializer
    {
        [Inject]
        public EntityModel EntityModel { private get; set; }

        [Inject]
        public CardEntityFactory CardEntityFactory { private get; set; }

        [Inject]
        public LaneModifier LaneModifier { private get; set; }

        [Inject]
        public PlayableLocationEntityFinder LaneFinder { private get; set; }

        [Inject]
        public PlayCardHelper PlayCardHelper { private get; set; }

        public virtual void InitializeCards(NodeConfig nodeConfig, PlayerIdData localPlayer, PlayerIdData opponentPlayer)
        {
            var lanes = LaneFinder.FindLaneEntities();
            // Missing lanes or a missing player make setup a silent no-op rather than an error.
            if (lanes == null || localPlayer == null || opponentPlayer == null)
            {
                return;
            }

            // Returns silently when there are fewer lanes than entries, so no lane is left partly
            // filled. Extra lanes beyond the entry count are fine and simply get no cards.
            if (lanes.Count < nodeConfig.BoardConfig.LaneEntries.Count)
            {
                return;
            }

            var localPlayerEntity = EntityModel.GetEntityById(localPlayer.EntityId);
            var opponentPlayerEntity = EntityModel.GetEntityById(opponentPlayer.EntityId);

            for (int i = 0; i < nodeConfig.BoardConfig.LaneEntries.Count; i++)
            {
                var laneId = lanes[i].Id;
                foreach (var cardId in nodeConfig.BoardConfig.LaneEntries[i].Cards)
                {
                    // An unknown card id is fatal here, unlike in the factory. The message carries
                    // card, lane and node ids for diagnosis.
                    var cardEntity = CardEntityFactory.CreateCardEntity(cardId);
                    if (cardEntity == null)
                    {
                        throw new Exception(string.Format("Unable to create card entity for cardId: {0} in laneId: {1} for nodeId: {2}",
                         cardId, laneId, nodeConfig.Id));
                    }

                    int playerId = GetOwnerIdForCardFaction(cardEntity, localPlayerEntity, opponentPlayerEntity);
                    // Sets Owner before PlayCardInLane runs, so the entity already carries its
                    // owner when it enters the lane.
                    cardEntity.AddComponent<Owner>().OwnerId = playerId;

                    LaneModifier.PlayCardInLane(cardEntity.Id, laneId, playerId);
                    PlayCardHelper.TryToMakeCardFaceDown(cardEntity);
                }
            }
        }

        /// <summary>
        /// The card's owner is chosen only by whether the card has a Zombies component. Any card
        /// without one, including one with neither faction, goes to the plants player. Example: the
        /// local player has Plants and the opponent has Zombies. A card with Zombies then goes to
        /// the opponent, and any other card goes to the local player.
        /// </summary>
        int GetOwnerIdForCardFaction(Entity card, Entity localPlayerEntity, Entity opponentPlayerEntity)
        {
            // Each faction player defaults to the opponent when the local player lacks that
            // faction's component. So if neither player has Zombies, zombie cards go to the
            // opponent.
            var zombiesPlayer = localPlayerEntity.HasComponent<Zombies>() ? localPlayerEntity : opponentPlayerEntity;
            var plantsPlayer = localPlayerEntity.HasComponent<Plants>() ? localPlayerEntity : opponentPlayerEntity;

            if (!card.HasComponent<Zombies>())
            {
                return plantsPlayer.Id;
            }

            return zombiesPlayer.Id;
        }
    }
}
