namespace BravoNor.Multiplayer.Networking
{
    using strange.extensions.injector.api;

    public class MatchmakingClientBinder
    {
        public static void BindDependencies(IInjector injector)
        {
            // Cross-context singletons, so every context shares one matchmaking client of each
            // kind.
            injector.binder.Bind<IMatchmakingClient>().To<MatchmakingClient>().CrossContext().ToSingleton();
            injector.binder.Bind<IChallengeMatchmakingClient>().To<ChallengeMatchmakingClient>().CrossContext().ToSingleton();
        }
    }
}
