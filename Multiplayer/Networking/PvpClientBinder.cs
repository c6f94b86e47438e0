/*
 * Registers the PvP client's types with the injector. BindDependencies sets up the play id pair,
 * the play poster and message poller, the message executables, and the serialization and support
 * types. BindServices points each game service interface at its Remote implementation. Types bound
 * with ToSingleton share one instance per injector, while a type bound To itself gets a fresh
 * instance on each injection.
 */
namespace BravoNor.Multiplayer.Networking
{
    using BravoNor.Core;
    using BravoNor.Core.AI;
    using BravoNor.Core.Services;
    using BravoNor.Core.Utilities;
    using BravoNor.Engine.Dtos;
    using BravoNor.Matchmaking;
    using strange.extensions.injector.api;

    public class PvpClientBinder
    {
        public static void BindDependencies(IInjector injector)
        {
            // The provider and the tracker are singletons, so every sender draws from one counter
            // and every reader shares one high-water mark.
            injector.binder.Bind<PlayIdProvider>().ToSingleton();
            injector.binder.Bind<PlayIdTracker>().ToSingleton();
            injector.binder.Bind<ServiceSubscription>().To<ServiceSubscription>();
            injector.binder.Bind<PvpPlaySerializationUtil>().ToSingleton();
            injector.binder.Bind<PvpGameInitializer>().To<PvpGameInitializer>();
            injector.binder.Bind<PvPGameConnector>().To<PvPGameConnectorImpl>();
            injector.binder.Bind<PvpPlayPoster>().ToSingleton();
            injector.binder.Bind<PvpMessagePoller>().ToSingleton();
            injector.binder.Bind<PvpGameMessageFactory>().ToSingleton();
            // The executables are not singletons, so each use gets its own instance and its own
            // Data.
            injector.binder.Bind<PvpPlayResponseExecutable>().To<PvpPlayResponseExecutable>();
            injector.binder.Bind<PossibleCheaterExecutable>().To<PossibleCheaterExecutable>();
            injector.binder.Bind<OpponentInvalidGamestateExecutable>().To<OpponentInvalidGamestateExecutable>();
            injector.binder.Bind<PvpMessagesExecutable>().To<PvpMessagesExecutable>();
            injector.binder.Bind<PvpPlayExecutable>().To<PvpPlayExecutable>();
            injector.binder.Bind<PlaySimulatorDecider>().ToSingleton();
            injector.binder.Bind<PlayServiceProcessor>().ToSingleton();
            injector.binder.Bind<GameCommandSerializer>().ToSingleton();
            // The game data's serialization must be the other client's and the server's, so it is
            // no choice of the host's; neither are the retries, the cheater count and what the
            // server-authority predictor builds its game with.
            injector.binder.Bind<ISerializationPlatform>().ToValue(new ModelSerializationPlatform(GameTypeModel.Create()));
            injector.binder.Bind<PvpRetryParametersFactory>().To<DefaultPvpRetryParametersFactory>().ToSingleton();
            injector.binder.Bind<PvpCheaterMetrics>().ToSingleton();
            injector.binder.Bind<SimulatedGameSpawner>().ToSingleton();
            injector.binder.Bind<DefaultRngProvider>().ToSingleton();
        }

        /// <summary>
        /// Binds each game service interface to its Remote implementation, with a new instance for
        /// each injection.
        /// </summary>
        public static void BindServices(IInjector injector)
        {
            injector.binder.Bind<StartGameService>().To<RemoteStartGameService>();
            injector.binder.Bind<PlayCardService>().To<RemotePlayCardService>();
            injector.binder.Bind<EndTurnService>().To<RemoteEndTurnService>();
            injector.binder.Bind<SelectTargetService>().To<RemoteSelectTargetService>();
            injector.binder.Bind<EndSuperblockService>().To<RemoteEndSuperblockService>();
            injector.binder.Bind<PlaySuperblockCardService>().To<RemotePlaySuperblockCardService>();
            injector.binder.Bind<EndMulliganService>().To<RemoteEndMulliganService>();
            injector.binder.Bind<MulliganService>().To<RemoteMulliganService>();
            injector.binder.Bind<ConcedeService>().To<RemoteConcedeService>();
            injector.binder.Bind<ForceEndTurnService>().To<RemoteForceEndTurnService>();
            injector.binder.Bind<HorribleFailureService>().To<RemoteHorribleFailureService>();
        }
    }
}
