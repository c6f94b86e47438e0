/*
 * Queues a single randomly chosen move for a player, either one valid play or, when none exists,
 * an end action. The action types are generic, so the same logic serves any pair of end and play
 * descriptors. Every pooled object the method takes from GameStateUtils is returned before it
 * exits.
 */
using BravoNor.Core.AI.AiActions;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using strange.extensions.injector.api;

namespace BravoNor.Core.AI
{
    public class RandomStrategyEnqueuer
    {
        [Inject]
        public GameStateUtils GameStateUtils { private get; set; }

        [Inject]
        public MtRandom Random { private get; set; }

        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        public virtual void EnqueueAiActions<EndActionType, PlayActionType>(int playerId, AiActionQueue queue)
            where EndActionType : AiActionDescriptor, EndTurnActionDescriptor
            where PlayActionType : AiActionDescriptor, PlayCardActionDescriptor
        {
            PoolableList<Play> plays = GameStateUtils.GetValidPlays(playerId);
            // With no valid plays the only legal move is ending the turn.
            if (plays.Count == 0)
            {
                EndActionType endTurn = InstanceManager.Acquire<EndActionType>(true);
                endTurn.PlayerId = playerId;
                queue.EnqueueAction(endTurn);
                // The list is empty here, so returning only the list leaves no plays behind.
                InstanceManager.Return(plays);
                return;
            }

            // The Random.Next result is used as an index into the valid plays.
            Play randomPlay = plays[Random.Next(plays.Count)];
            PlayActionType playCard = InstanceManager.Acquire<PlayActionType>(true);
            // The chosen play is deep-copied because the loop below returns every original play to
            // the pool. The queued descriptor keeps only the copy.
            Play playCopy = InstanceManager.Acquire<Play>(true);
            playCopy.DeepCopyFrom(randomPlay, InstanceManager);
            playCard.Play = playCopy;
            queue.EnqueueAction(playCard);

            foreach (Play play in plays)
            {
                InstanceManager.Return(play);
            }
            InstanceManager.Return(plays);
        }

    }
}
