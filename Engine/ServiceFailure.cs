/*
 * Failure reasons a Service reports through OnFailure; the three aliases share 0, so the list
 * counts from UnknownFailure at 1 and each member after it takes the next number.
 */
namespace BravoNor.Engine
{
    /// <summary>
    /// Why a service rejected a play. None, NoFailure and NoError are the one "no failure" value, 0.
    /// </summary>
    public enum ServiceFailure
    {
        None = 0,
        NoFailure = None,
        NoError = None,

        /// <summary>
        /// Values are implicit, so inserting or reordering members renumbers everything after that
        /// point; a default-initialised ServiceFailure reads as None.
        /// </summary>
        UnknownFailure,
        InvalidPhase,
        InvalidGameState,
        NotPlayersTurn,
        NotMyTurn,
        InvalidPlayerTurn,
        InvalidTarget,
        NotValidTarget,
        NoValidTargets,
        TargetingNotFound,
        NotMulliganPhase,
        MulliganCardRequired,
        MulliganNotYours,
        InvalidMulligan,
        CantEndPhase,
        InvalidZoneForCard,
        InvalidCardTarget,
        MissingCardTarget,
        CannotPlayFighterInSurprisePhase,
        PlayCardFailureTargetNotALane,
        PlayCardFailureNoSelectedTargets,
        PlayCardFailureLaneFilled,
        PlayCardFailureFrontFighterNotATeamup,
        PlaySuperblockCardFailureWrongCard,
        NonAquaticInWater,
        InvalidSun,
        CantValidateSun,
        CardUnplayable,
        CardNotInHand,
        CannotConcedeGameOver,
        BurstCardHasNoEffectEntity,
        PLAY_INVALID,
        UNRECOVERABLE_ERROR,
        PLAY_PROCESSING_ERROR
    }
}
