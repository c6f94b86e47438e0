/*
 * Registers the matchmaking and challenge matchmaking clients as cross-context singletons,
 * together with one shared state machine preloaded with both matchmaking states.
 */
namespace BravoNor.Multiplayer.Networking
{
    using strange.extensions.injector.api;

    public class MatchmakingClientBinder
    {
        public static void BindDependencies(IInjector injector)
        {
            injector.binder.Bind<IMatchmakingClient>().To<MatchmakingClient>().CrossContext().ToSingleton();
            injector.binder.Bind<IChallengeMatchmakingClient>().To<ChallengeMatchmakingClient>().CrossContext().ToSingleton();
            // The states MatchmakingClient moves between; a host may Set them again with its own transition actions.
            var stateMachine = new BasicStateMachine<Cancelable>();
            stateMachine.Set(MatchmakingState.CANCELLABLE_STATE, NullCancelable.Instance);
            stateMachine.Set(MatchmakingState.UNCANCELLABLE_STATE, NullCancelable.Instance);
            // ToValue binds this single instance, so every context that injects
            // BasicStateMachine<Cancelable> gets the same machine.
            injector.binder.Bind<BasicStateMachine<Cancelable>>().ToValue(stateMachine).CrossContext();
        }
    }
}
