/*
 * Checks plays of fighter cards, meaning cards with a Health component; every other card passes
 * without further checks. A fighter play needs at least one target. Each target must be a lane
 * where the player has fewer than two fighters. If the player already has a front fighter in that
 * lane, either that fighter or the played card must be a teamup. The first failing check adds a
 * single ServiceFailure to the list given to Validate, which is kept in Errors so the helper
 * methods can use it.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public class FighterValidator : Validator, Poolable
    {
        #region Fields

        PoolableList<ServiceFailure> Errors;
        #endregion

        #region DI

        [Inject]
        public EntityModel EntityModel { private get; set; }
        [Inject]
        public CardTypeUtils CardTypeUtils { private get; set; }
        #endregion

        #region Validation

        public bool Validate(Play play, PoolableList<ServiceFailure> errors)
        {
            Errors = errors;
            if (IsNotAFighter(play.CardId))
            {
                return true;
            }

            return TargetsAreValid(play);
        }


        private bool IsNotAFighter(int cardId)
        {
            return !CardTypeUtils.IsFighterCard(cardId);
        }

        private bool TargetsAreValid(Play play)
        {
            if (!play.HasTargets())
            {
                Errors.Add(ServiceFailure.PlayCardFailureNoSelectedTargets);
                return false;
            }

            return AllTargetsWillAcceptCard(play);
        }

        private bool AllTargetsWillAcceptCard(Play play)
        {
            var isTeamupCard = this.CardTypeUtils.IsTeamup(play.CardId);
            // The loop stops at the first rejected target, so later targets add no errors.
            foreach(var targetId in play.Targets)
            {
                if (!TargetWillAcceptCard(targetId, play.PlayerId, isTeamupCard))
                {
                    return false;
                }
            }
            return true;
        }

        private bool TargetWillAcceptCard(int targetid, int playerId, bool isTeamupCard)
        {
            Entity target = EntityModel.GetEntityById(targetid);
            if (target == null || !target.HasComponent<Lane>())
            {
                Errors.Add(ServiceFailure.PlayCardFailureTargetNotALane);
                return false;
            }

            Lane lane = target.GetComponent<Lane>();
            if (lane.GetNumFightersForPlayer(playerId) >= 2)
            {
                Errors.Add(ServiceFailure.PlayCardFailureLaneFilled);
                return false;
            }

            int frontFighterId = lane.GetFrontFighterForPlayer(playerId);
            // A result of -1 means the player has no fighter in this lane yet, so any fighter may
            // go there.
            if (frontFighterId == -1)
            {
                return true;
            }

            // For example, with one non-teamup fighter already in the lane, a non-teamup card
            // fails with PlayCardFailureFrontFighterNotATeamup. A teamup card passes, and so does
            // any card placed behind a teamup.
            if (!CardTypeUtils.IsTeamup(frontFighterId) && !isTeamupCard)
            {
                Errors.Add(ServiceFailure.PlayCardFailureFrontFighterNotATeamup);
                return false;
            }
            return true;
        }

        #endregion

        #region Poolable

        public void HandleReturnToPool(InstanceManager instanceManager)
        {
        }
        #endregion
    }
}
