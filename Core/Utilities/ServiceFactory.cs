/*
 * Picks the service that handles a play: an injector fills the twelve service properties, each
 * tagged with the local-service key, and GetService switches on the play type to return one of
 * them. Outside code can only set these properties, so it reaches a service only through
 * GetService. A property the injector never set stays null, and GetService returns that null for
 * its play type.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Core.Services;

namespace BravoNor.Core.Utilities
{
    public class ServiceFactory
    {
        /// <summary>
        /// The public setter lets the injector assign the service, while the private getter leaves
        /// reading to this class; every property below follows the same pattern.
        /// </summary>
        [Inject(PvpContextKey.LocalService)]
        public EndTurnService EndTurnService { private get; set; }

        [Inject(PvpContextKey.LocalService)]
        public PlayCardService PlayCardService { private get; set; }

        [Inject(PvpContextKey.LocalService)]
        public MulliganService MulliganService { private get; set; }

        [Inject(PvpContextKey.LocalService)]
        public EndMulliganService EndMulliganService { private get; set; }
        
        [Inject(PvpContextKey.LocalService)]
        public SelectTargetService SelecTargetService { private get; set; }

        [Inject(PvpContextKey.LocalService)]
        public SelectRandomTargetService SelectRandomTargetService { private get; set; }

        [Inject(PvpContextKey.LocalService)]
        public ConcedeService ConcedeService { private get; set; }

        [Inject(PvpContextKey.LocalService)]
        public StartGameService StartGameService { private get; set; }

        [Inject(PvpContextKey.LocalService)]
        public ForceEndTurnService ForceEndTurnService { private get; set; }

        [Inject(PvpContextKey.LocalService)]
        public EndSuperblockService EndSuperblockService { private get; set; }

        [Inject(PvpContextKey.LocalService)]
        public PlaySuperblockCardService PlaySuperblockCardService { private get; set; }

        [Inject(PvpContextKey.LocalService)]
        public HorribleFailureService HorribleFailureService { private get; set; }

        /// <summary>
        /// EndTurn and EndSurpriseTurn share one service; an unmapped play type gets a new
        /// FailingService instead of null.
        /// </summary>
        public virtual Service GetService(PlayType playType)
        {
            // GetService is virtual, so a subclass can change this mapping. Each case reads its
            // property at call time, so a service assigned after construction is the one returned.
            switch (playType)
            {
                case PlayType.StartGame:
                    return StartGameService;
                case PlayType.EndTurn:
                    return this.EndTurnService;
                case PlayType.EndSurpriseTurn:
                    return this.EndTurnService;
                case PlayType.PlayCard:
                    return this.PlayCardService;
                case PlayType.Mulligan:
                    return this.MulliganService;
                case PlayType.EndMulligan:
                    return this.EndMulliganService;
                case PlayType.SelectTarget:
                    return this.SelecTargetService;
                case PlayType.SelectRandomTarget:
                    return this.SelectRandomTargetService;
                case PlayType.Concede:
                    return this.ConcedeService;
                case PlayType.ForceEndTurn:
                    return this.ForceEndTurnService;
                case PlayType.EndSuperblock:
                    return this.EndSuperblockService;
                case PlayType.PlaySuperblockCard:
                    return this.PlaySuperblockCardService;
                case PlayType.HorribleFailureService:
                    return this.HorribleFailureService;
                // Nothing caches this instance: every call with an unmapped play type builds its
                // own FailingService.
                default:
                    return new FailingService();
            }
        }
    }
}
