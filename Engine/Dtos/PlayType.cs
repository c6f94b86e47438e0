namespace BravoNor.Engine.Dtos
{
    /// <summary>
    /// What a play asks for; ServiceFactory routes each value to its service. The aliases at the end
    /// are other callers' names for the same plays.
    /// </summary>
    public enum PlayType
    {
        Unknown = 0,
        StartGame,
        EndTurn,
        EndSurpriseTurn,
        PlayCard,
        Mulligan,
        EndMulligan,
        SelectTarget,
        SelectRandomTarget,
        Concede,
        ForceEndTurn,
        EndSuperblock,
        PlaySuperblockCard,
        HorribleFailureService,

        EndMainPhase = EndTurn,
        EndSurprisePhase = EndSurpriseTurn,
        EndSuperblockPhase = EndSuperblock,
        PlaySuperblock = PlaySuperblockCard
    }
}
