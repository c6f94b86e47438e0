/*
 * Builds Play objects from the InstanceManager pool with card, player, targets and, when copying,
 * order. Every built play must come back through ReturnToSender.
 */
using System.Collections.Generic;
using BravoNor.Engine.Dtos;
using BravoNor.Engine;

namespace BravoNor.Core.Utilities
{
    public class PlayBuilder
    {
        readonly InstanceManager Instances;

        public PlayBuilder()
        {
        }

        [Construct]
        public PlayBuilder(InstanceManager instances)
        {
            Instances = instances;
        }

        public virtual Play BuildFromParameters(int cardId, int playerId, int targetId)
        {
            Play play = CreatePlay(cardId, playerId);
            play.Targets.Add(targetId);
            return play;
        }

        public Play BuildFromParameters(int cardId, int playerId, IEnumerable<int> targetIds)
        {
            Play play = CreatePlay(cardId, playerId);
            play.Targets.AddRange(targetIds);
            return play;
        }

        /// <summary>
        /// Makes a separate pooled copy of the card, player, targets and order, so the copy and the
        /// source can each be returned on their own.
        /// </summary>
        public virtual Play BuildFromPlay(Play play)
        {
            Play newPlay = CreatePlay(play.CardId, play.PlayerId);
            newPlay.Targets.AddRange(play.Targets);
            newPlay.OrderInTargetLocation = play.OrderInTargetLocation;
            return newPlay;
        }

        private Play CreatePlay(int cardId, int playerId)
        {
            var play = Instances.Acquire<Play>();
            play.CardId = cardId;
            play.PlayerId = playerId;
            return play;
        }

        /// <summary>
        /// Hands out a pooled Play with no fields set here, so its contents depend on how the pool
        /// resets returned plays.
        /// </summary>
        public Play BuildEmpty()
        {
            return Instances.Acquire<Play>();
        }

        public virtual void ReturnToSender (Play play)
        {
            Instances.Return(play);
        }
    }
}
