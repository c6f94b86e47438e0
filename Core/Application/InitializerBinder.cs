/*
 * Registers the set-up services as singletons, so each is created once per injector and shared by
 * everything that injects it.
 */
using BravoNor.Core.Services;
using BravoNor.Core.Utilities;
using strange.extensions.injector.api;

namespace BravoNor.Core.Application
{
    /// <summary>
    /// Binds the game set-up: players with their decks and superpowers, the board and the node's
    /// events. The node, deck, hero and player data services are left to the host.
    /// </summary>
    public static class InitializerBinder
    {
        public static void AddBindings(IInjector injector)
        {
            // GameInitializerService, IPlayerInitializer and DynamicDifficultyService are bound to
            // the concrete types named here; swapping an implementation means changing only its
            // To<> target.
            injector.binder.Bind<GameInitializerService>().To<LocalGameInitializerService>().ToSingleton();
            injector.binder.Bind<IPlayerInitializer>().To<PlayerInitializerImpl>().ToSingleton();
            // PlayerInitializer is bound under its own type, apart from the IPlayerInitializer
            // binding to PlayerInitializerImpl, so the two resolve to different objects.
            injector.binder.Bind<PlayerInitializer>().ToSingleton();
            injector.binder.Bind<PlayerInitializationDataFactory>().ToSingleton();
            injector.binder.Bind<DynamicDifficultyService>().To<PveDynamicDifficultyService>().ToSingleton();
            injector.binder.Bind<DeckInitializer>().ToSingleton();
            injector.binder.Bind<SuperpowerInitializer>().ToSingleton();
            injector.binder.Bind<BoardInitializer>().ToSingleton();
            injector.binder.Bind<GameEventInitializer>().ToSingleton();
            // From here on each initializer is bound to its own type only, so consumers must
            // inject the concrete class.
            injector.binder.Bind<CardsInLaneInitializer>().ToSingleton();
            injector.binder.Bind<ScriptedPlayInitializer>().ToSingleton();
            injector.binder.Bind<CreateLaneInitializer>().ToSingleton();
            injector.binder.Bind<MoveCardToTopOfDeckInitializer>().ToSingleton();
            injector.binder.Bind<ForcedSuperblockInitializer>().ToSingleton();
            injector.binder.Bind<BoardAbilityInitializer>().ToSingleton();
            injector.binder.Bind<ForceSuperpowerDrawInitializer>().ToSingleton();
        }
    }
}
