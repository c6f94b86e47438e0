/*
 * Answers questions about the current game phase by looking only at the top of the effect stack,
 * and lists the legal plays for a player. Listing legal plays goes from GetValidPlays through
 * AddValidPlays to GetValidPlaysForCard. That step pairs each candidate target from
 * GetPossiblePlayTargetsForCard with each order slot from GetPossiblePlayOrdersInTargetForCard and
 * keeps only the Play objects that the validator accepts. Every list and Play handed out comes
 * from the InstanceManager pool, and the caller must return it. GetPlayableCards and
 * GetValidPlayTargetsForCard reduce plays to distinct ids and return the Play objects themselves.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using BravoNor.Engine;
using BravoNor.Engine.Utilities;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Utilities
{
	public class GameStateUtils
	{
		/// <summary>
		/// Every phase query reads only the effect on top of this collection through Peek, so
		/// answers change as soon as an effect is pushed or resolved.
		/// </summary>
		[Inject] public EffectCollection               Effects                   { private get; set; }
		[Inject] public ValidatorFactory               ValidatorFactory          { private get; set; }
		[Inject] public InstanceManager                Instances                 { private get; set; }
		[Inject] public EntityModel                    EntityModel               { private get; set; }
		[Inject] public PlayableLocationEntityFinder   PlayableLocationEntityFinder   { private get; set; }
		[Inject] public EffectEntityUtils              EffectEntityUtils { private get; set; }
		[Inject] public CardTypeUtils                  CardTypeUtils { private get; set; }

		public virtual bool IsPlayCardPhase ()
		{
			return IsEffectPlayCardPhase(Effects.Peek());
		}

		/// <summary>
		/// Returns false straight away when the top effect belongs to another player; otherwise it
		/// is true only while that player is choosing a target or is in the superblock phase.
		/// </summary>
		public bool IsInterruptPhaseFor (int playerId)
		{
			if (Effects.Peek().PlayerId != playerId)
			{
				return false;
			}
			return IsChooseTargetPhase() || IsPlaySuperblockPhase();
		}

		public bool IsChooseTargetPhase ()
		{
			Effect topEffect = Effects.Peek();
			return IsEffectChooseTargetPhase(topEffect);
		}

		public virtual bool IsGameOver ()
		{
			Effect topEffect = Effects.Peek();
			return topEffect is LoseEffect || topEffect is ConcedeEffect;
		}

		public virtual bool IsPlaySuperblockPhase ()
		{
			return Effects.Peek() is SuperblockPhaseBlockingEffect;
		}

		public virtual PlayType GetCurrentEndTurnPlayType()
		{
			return PlayTypeUtils.GetEndTurnPlayType(Effects.Peek());
		}

		public bool IsEffectChooseTargetPhase (Effect effect)
		{
			return effect is ChooseTargetBlockingEffect;
		}

		public static bool IsEffectPlayCardPhase (Effect effect)
		{
			return effect is MainPhaseBlockingEffect ||
				   effect is SurprisePhaseBlockingEffect;
		}

		/// <summary>
		/// Returns -1 when the top effect is not a BlockingEffect, so IsPlayerTurn is false for
		/// every real player id while a non-blocking effect is on top.
		/// </summary>
		int GetActivePlayerId()
		{
			Effect topEffect = Effects.Peek();
			BlockingEffect blockingEffect = topEffect as BlockingEffect;
			if (blockingEffect == null)
			{
				return -1;
			}
			return blockingEffect.PlayerId;
		}

		public virtual bool IsPlayerTurn (int playerId)
		{
			return GetActivePlayerId() == playerId;
		}

		/// <summary>
		/// Copies the hand's card ids into a fresh pooled list rather than exposing the hand's own
		/// list; the caller must return it.
		/// </summary>
		public virtual PoolableList<int> GetHandCardsForPlayer (int playerId)
		{
            Hand hand = PlayerUtils.GetHandFromPlayer(EntityModel.GetEntityById(playerId), EntityModel);
			PoolableList<int> handCardIds = Instances.Acquire<PoolableList<int>>();
			handCardIds.AddRange(hand.CardIds);
			return handCardIds;
		}

        /// <summary>
        /// Builds the whole playable-card list only to count it, then returns the list; the Play
        /// objects behind it were already returned inside GetPlayableCards.
        /// </summary>
        public virtual bool HasPlayableCards(int playerId)
        {
            PoolableList<int> playableCards = GetPlayableCards(playerId);
            bool hasPlayableCards = playableCards.Count > 0;
            Instances.Return(playableCards);
            return hasPlayableCards;
        }

        /// <summary>
        /// An unknown player id yields an empty pooled list, not null; the caller owns the list and
        /// every Play in it.
        /// </summary>
        public virtual PoolableList<Play> GetValidPlays(int playerId)
        {
            PoolableList<Play> validPlays = Instances.Acquire<PoolableList<Play>>();
            Entity player = EntityModel.GetEntityById(playerId);
            if (player != null)
            {
                AddValidPlays(player, validPlays);
            }
            return validPlays;
        }

        /// <summary>
        /// A single play-card validator serves every card in the hand and is returned after the
        /// loop. Each per-card list is returned once its plays are copied, and those Play objects
        /// now belong to validPlays.
        /// </summary>
        private void AddValidPlays(Entity player, List<Play> validPlays)
        {
            Hand hand = PlayerUtils.GetHandFromPlayer(player, EntityModel);
            Validator validator = this.ValidatorFactory.CreatePlayCardValidator();

            foreach (int cardId in hand.CardIds)
            {
                PoolableList<Play> playsForCard = GetValidPlaysForCard(player.Id, cardId, validator);
                validPlays.AddRange(playsForCard);
                Instances.Return(playsForCard);
            }

            Instances.Return(validator);
        }

        /// <summary>
        /// Keeps each card id once. For example, a fighter playable in three lanes, with a surprise
        /// slot in one of them, gives four plays but one id. Each Play is returned because only the
        /// ids are kept.
        /// </summary>
        public virtual PoolableList<int> GetPlayableCards(int playerId)
        {
            PoolableList<int> validCardIds = Instances.Acquire<PoolableList<int>>();
            PoolableList<Play> validPlays = GetValidPlays(playerId);
            //Filtering out duplicated card IDs
            foreach (Play validPlay in validPlays)
            {
                if (!validCardIds.Contains(validPlay.CardId))
                {
                    validCardIds.Add(validPlay.CardId);
                }
                Instances.Return(validPlay);
            }
            Instances.Return(validPlays);
            return validCardIds;
        }

        /// <summary>
        /// Tries orders 0 up to orderCount-1 for every candidate target. For example, with three
        /// lanes where the player has a front fighter only in the last one, the lanes give 1, 1 and
        /// 2 orders, so there are four candidates. Rejected plays go back to the pool at once, and
        /// the failure reasons are discarded after each check.
        /// </summary>
        public virtual PoolableList<Play> GetValidPlaysForCard(int playerId, int cardId, Validator validator)
        {
            PoolableList<Play> validPlays = Instances.Acquire<PoolableList<Play>>();

            // Get all the possible targets for the card
            PoolableList<int> possibleTargets = GetPossiblePlayTargetsForCard(cardId);
            foreach (int targetId in possibleTargets)
            {
                int orderCount = GetPossiblePlayOrdersInTargetForCard(cardId, playerId, targetId);
                for (int order = 0; order < orderCount; order++)
                {
                    Play play = Instances.Acquire<Play>();
                    play.CardId = cardId;
                    play.PlayerId = playerId;
                    play.Targets.Add(targetId);
                    play.OrderInTargetLocation = order;

                    PoolableList<ServiceFailure> failureReasons = Instances.Acquire<PoolableList<ServiceFailure>>();
                    if (validator.Validate(play, failureReasons))
                    {
                        validPlays.Add(play);
                    }
                    else
                    {
                        Instances.Return(play);
                    }
                    Instances.Return(failureReasons);
                }
            }
            Instances.Return(possibleTargets);
            return validPlays;
        }

        /// <summary>
        /// Collects each target that appears in any valid play once, so order 0 and order 1 into
        /// the same lane count as one target; the plays are returned once read.
        /// </summary>
        public virtual PoolableList<int> GetValidPlayTargetsForCard(int playerId, int cardId, Validator validator)
        {
            PoolableList<int> validTargets = Instances.Acquire<PoolableList<int>>();
            PoolableList<Play> validPlaysForCard = GetValidPlaysForCard(playerId, cardId, validator);
            foreach (Play validPlay in validPlaysForCard)
            {
                foreach (int targetId in validPlay.Targets)
                {
                    if (!validTargets.Contains(targetId))
                    {
                        validTargets.Add(targetId);
                    }
                }
                Instances.Return(validPlay);
            }
            Instances.Return(validPlaysForCard);
            return validTargets;
        }

        /// <summary>
        /// The card type picks the candidate set: fighters and environments get every lane, and any
        /// other card goes through its targeted on-play effect or the one-time effect zone.
        /// </summary>
        private PoolableList<int> GetPossiblePlayTargetsForCard (int cardId)
        {
            PoolableList<int> targetIds = Instances.Acquire<PoolableList<int>>();
            if (CardTypeUtils.IsFighterCard(cardId))
            {
                GetPossiblePlayTargetsForFighter(targetIds);
            }
            else if (CardTypeUtils.IsEnvironment(cardId))
            {
                GetPossiblePlayTargetsForEnvironment(targetIds);
            }
            else // burst and superbursts can be played into their own one-time effect zone
            {
                GetPossiblePlayTargetsForBurst(cardId, targetIds);
            }
            return targetIds;
        }

        private void GetPossiblePlayTargetsForEnvironment(ICollection<int> targetIds)
        {
            foreach (var laneEntity in PlayableLocationEntityFinder.FindLaneEntities())
            {
                targetIds.Add(laneEntity.Id);
            }
        }

        /// <summary>
        /// Order 0 is a normal play and order 1 a surprise play onto the player's own front
        /// fighter; the second slot is offered only when GetFrontFighterForPlayer finds one (not
        /// -1). Every non-fighter gets one slot.
        /// </summary>
        private int GetPossiblePlayOrdersInTargetForCard(int cardId, int playerId, int targetId)
        {
            bool isFighter = CardTypeUtils.IsFighterCard(cardId);

            if (isFighter)
            {
                // If there is not a player's fighter in the lane surprise plays are not allowed.
                Lane lane = this.EntityModel.GetEntityById(targetId).GetComponent<Lane>();
                int playerFighterId = lane.GetFrontFighterForPlayer(playerId);
                if (playerFighterId != -1)
                {
                    return 2;
                }
            }

            return 1;
        }

        private void GetPossiblePlayTargetsForFighter(PoolableList<int> targetIds)
        {
            foreach (var laneEntity in PlayableLocationEntityFinder.FindLaneEntities())
            {
                targetIds.Add(laneEntity.Id);
            }
        }

        /// <summary>
        /// When the card has a targeted on-play effect, its candidates are exactly that effect's
        /// valid targets, so an empty target list leaves the card with no possible plays.
        /// </summary>
        private void GetPossiblePlayTargetsForBurst(int cardId, PoolableList<int> targetIds)
        {
            // burst and superbursts can be played into their own one-time effect zone
            Entity oneTimeEffectEntity = EffectEntityUtils.GetFirstOnPlayTriggeredAndTargetedEffectEntity(cardId);

            // if the card has no one time effect, we add the one time effect zone as the target option.
            if (oneTimeEffectEntity == null)
            {
                Entity oneTimeEffectZoneEntity = PlayableLocationEntityFinder.FindOneTimeEffectZoneEntity();
                targetIds.Add(oneTimeEffectZoneEntity.Id);
                return;
            }

            // Otherwise, we add the one-time effect options it has.
            PoolableList<int> oneTimeEffectTargets = EffectEntityUtils.GetValidTargetsForEffectEntity(oneTimeEffectEntity.Id);
            targetIds.AddRange(oneTimeEffectTargets);
            Instances.Return(oneTimeEffectTargets);
        }

        /// <summary>
        /// Yields -1 when the top effect is not a target choice, and GetPrimaryTargetFromEffect
        /// also yields -1 when the effect entity or its PrimaryTargets component is missing.
        /// </summary>
        public virtual int GetCurrentPrimaryTarget()
        {
            ChooseTargetBlockingEffect effect = Effects.Peek() as ChooseTargetBlockingEffect;
            return effect != null ? GetPrimaryTargetFromEffect(effect) : -1;
        }

        private int GetPrimaryTargetFromEffect(Effect effect)
        {
            Entity entity = EntityModel.GetEntityById(effect.EffectEntityId);
            if (entity == null)
            {
                return -1;
            }
            PrimaryTargets primaryTargets = entity.GetComponent<PrimaryTargets>();
            if (primaryTargets == null)
            {
                return -1;
            }
            return primaryTargets.GetFirstTarget();
        }

        /// <summary>
        /// Yields -1 outside the superblock phase; during it, the drawn card is the only card
        /// considered for a superblock play.
        /// </summary>
        public virtual int GetSuperblockCardId()
        {
            SuperblockPhaseBlockingEffect superblockEffect = Effects.Peek() as SuperblockPhaseBlockingEffect;
            return superblockEffect != null ? superblockEffect.DrawnCardId : -1;
        }

        /// <summary>
        /// Checks candidate plays for the drawn card with the superpower validator instead of the
        /// play-card validator; the validator is returned before the plays reach the caller.
        /// </summary>
        public virtual PoolableList<Play> GetValidPlaysForSuperblock (int playerId)
        {
            int superblockCardId = GetSuperblockCardId();
            Validator validator = this.ValidatorFactory.CreatePlaySuperpowerValidator();
            PoolableList<Play> validPlays = GetValidPlaysForCard(playerId, superblockCardId, validator);
            Instances.Return(validator);
            return validPlays;
        }
	}
}
