/*
 * Sends a typed game payload to the PvP play URL. Each send starts from a new message from the
 * message factory and adds the type, the next play id and the bytes as Base64. The message is then
 * serialized to JSON and handed to the play poster with success and failure callbacks. The
 * two-argument Send passes do-nothing callbacks.
 */
namespace BravoNor.Multiplayer.Networking
{
    using System;
    using BravoNor.Core.Serialization;
    using BravoNor.Multiplayer.Config;
    using strange.extensions.injector.api;

    public class PvPGameConnectorImpl : PvPGameConnector
    {
        [Inject] public MultiplayerUrlFactory MultiplayerConfig { private get; set; }
        [Inject] public PvpPlayPoster Poster { private get; set; }
        [Inject] public JsonWrapper JsonWrapper { private get; set; }
        [Inject] public PvpGameMessageFactory MessageFactory { private get; set; }
        /// <summary>
        /// Bound as a singleton, so ids keep counting across connector instances, which are not
        /// singletons.
        /// </summary>
        [Inject] public PlayIdProvider IdProvider { private get; set; }

        public void Send(string type, byte[] bytes)
        {
            Send(type, bytes, NullHandler, NullHandler);
        }
        
        public void Send(string type, byte[] bytes, Action onSuccess, Action onFailure)
        {
            var url = MultiplayerConfig.GetUrl(MpCompleteUrl.PvPPlay);
            var message = CreateSerializedMessage(type, bytes);
            Poster.Post(url, message, onSuccess, onFailure);
        }

        private string CreateSerializedMessage(string type, byte[] bytes)
        {
            var message = MessageFactory.CreateGameMessage();
            message[PvPDataKey.Type] = type;
            // Stored as a string, which PlayIdTracker parses back with int.Parse. Each call takes
            // a new id whether or not the post succeeds.
            message[PvPDataKey.PlayId] = IdProvider.NextPlayId().ToString();
            message[PvPDataKey.Play] = Convert.ToBase64String(bytes);
            return JsonWrapper.Serialize(message);
        }

        private void NullHandler()
        {
        }
    }
}
