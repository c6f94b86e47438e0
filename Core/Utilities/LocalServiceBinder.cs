/*
 * Registers singleton bindings for the local implementations of the game services on an injector.
 * Each service interface is bound under the PvpContextKey.LocalService name, so consumers must
 * request that name to receive these implementations. ServiceFactory is the only binding without a
 * name.
 */
using BravoNor.Core.Services;
using strange.extensions.injector.api;

namespace BravoNor.Core.Utilities
{
    public class LocalServiceBinder
    {
        public static void AddBindings(IInjector injector)
        {
            // ServiceFactory is bound to its own type, with no name, as a singleton.
            injector.binder.Bind<ServiceFactory>().ToSingleton();
            injector.binder.Bind<StartGameService>().To<LocalStartGameService>().ToName(PvpContextKey.LocalService).ToSingleton();
            injector.binder.Bind<PlayCardService>().To<LocalPlayCardService>().ToName(PvpContextKey.LocalService).ToSingleton();
            injector.binder.Bind<EndTurnService>().To<LocalEndTurnService>().ToName(PvpContextKey.LocalService).ToSingleton();
            injector.binder.Bind<SelectTargetService>().To<LocalSelectTargetService>().ToName(PvpContextKey.LocalService).ToSingleton();
            injector.binder.Bind<EndSuperblockService>().To<LocalEndSuperblockService>().ToName(PvpContextKey.LocalService).ToSingleton();
            injector.binder.Bind<PlaySuperblockCardService>().To<LocalPlaySuperblockCardService>().ToName(PvpContextKey.LocalService).ToSingleton();
            injector.binder.Bind<EndMulliganService>().To<LocalEndMulliganService>().ToName(PvpContextKey.LocalService).ToSingleton();
            injector.binder.Bind<MulliganService>().To<LocalMulliganService>().ToName(PvpContextKey.LocalService).ToSingleton();
            injector.binder.Bind<ConcedeService>().To<LocalConcedeService>().ToName(PvpContextKey.LocalService).ToSingleton();
            // SelectRandomTargetService is bound to its own type rather than to a separate local
            // class.
            injector.binder.Bind<SelectRandomTargetService>().To<SelectRandomTargetService>().ToName(PvpContextKey.LocalService).ToSingleton();
            injector.binder.Bind<ForceEndTurnService>().To<LocalForceEndTurnService>().ToName(PvpContextKey.LocalService).ToSingleton();

            // As with the bindings above, one instance serves every request for this name within
            // the injector.
            injector.binder.Bind<HorribleFailureService>().To<LocalHorribleFailureServie>().ToName(PvpContextKey.LocalService).ToSingleton();
        }
    }
}
