/*
 * Registers the server-communication types. The unnamed WebRequestProcessor maps to
 * JsonWebRequestProcessor and the AuthChecked name to AuthCheckedWebRequestProcessor. Also
 * registered are the request factory, the response delegate and command factories, the matchmaking
 * and PvP reply executables, and the deck-validation and selection-data helpers.
 */
namespace BravoNor.Multiplayer.Networking
{
    using BravoNor.Core.Utilities;
    using BravoNor.Engine;
    using BravoNor.Engine.Data;
    using strange.extensions.injector.api;

    public class PvpServerCommunicationBinder
    {
        public static void BindDependencies(IInjector injector)
        {
            // Not a singleton, so each injection gets its own table of outstanding requests. A
            // request's retries and Cancel stay with the instance whose Process took it.
            injector.binder.Bind<WebRequestProcessor>().To<JsonWebRequestProcessor>();
            // PvpDataPoster injects this name, so its posts go through
            // AuthCheckedWebRequestProcessor.
            injector.binder.Bind<WebRequestProcessor>().To<AuthCheckedWebRequestProcessor>().ToName(WebRequestProcessorNamedType.AuthChecked);
            injector.binder.Bind<WebRequestFactory>().To<WebRequestFactory>();
            injector.binder.Bind<HttpResponseDelegateFactory>().ToSingleton();
            injector.binder.Bind<HttpResponseCommandFactory>().ToSingleton();
            injector.binder.Bind<MatchReadyResponseExecutable>().To<MatchReadyResponseExecutable>();
            injector.binder.Bind<WaitingForMatchResponseExecutable>().To<WaitingForMatchResponseExecutable>();
            injector.binder.Bind<PvpDataPoster>().To<PvpDataPoster>();
            injector.binder.Bind<PvpInitResponseExecutable>().To<PvpInitResponseExecutable>();
            injector.binder.Bind<PvpMessageIdProvider>().To<PvpMessageIdProvider>().ToSingleton();
            injector.binder.Bind<PvpImHereExecutable>().To<PvpImHereExecutable>();
            injector.binder.Bind<MatchFailedExecutable>().To<MatchFailedExecutable>();
            injector.binder.Bind<InvalidDeckExecutable>().To<InvalidDeckExecutable>();
            // A singleton, so the reset in MatchFailedExecutable clears the same count that every
            // other user reads.
            injector.binder.Bind<DeckValidationFailCounter>().ToSingleton();
            injector.binder.Bind<DeckValidationServerSyncResponseHolder>().ToSingleton();
            injector.binder.Bind<PlayerSelectionDataSerializer>().To<PlayerSelectionDataSerializer>();
            injector.binder.Bind<SelectionDataDictionaryBuilder>().To<SelectionDataDictionaryBuilder>();
            // What the requests and replies use that is no choice of the host's.
            injector.binder.Bind<CancelableDelayHandler>().ToSingleton();
            injector.binder.Bind<ServerRequestErrorLogger>().ToSingleton();
            injector.binder.Bind<JsonClassDeserializationWrapper>().ToSingleton();
        }
    }
}
