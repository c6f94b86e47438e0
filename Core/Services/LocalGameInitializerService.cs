/*
 * Sets up a local game from a node's data: both players first, then the board, then game events,
 * and finally it notifies the caller. An unknown node id fails before anything is initialized.
 * Success is reported with a GameInitializationData that lists the opponent's ids before the local
 * player's.
 */
using BravoNor.Core.Data;
using BravoNor.Core.Utilities;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Services
{
    public class LocalGameInitializerService : GameInitializerService
    {
        [Inject]
        public BoardInitializer BoardInitializer { private get; set; }
        [Inject]
        public GameEventInitializer GameEventInitializer { private get; set; }
        [Inject]
        public NodeDataService NodeDataService { private get; set; }
        [Inject]
        public IPlayerInitializer PlayerInitter { private get; set; }

        public override void InitializeGame(PlayerSelectionData localPlayer, PlayerSelectionData opponent, string nodeId)
        {
            var node = NodeDataService.GetNode(nodeId);
            if(node == null)
            {
                SendFailureNotification();
                return;
            }
            var playerIdData = PlayerInitter.InitializePlayer(localPlayer, node.PlayerConfig);
            var opponentIdData = PlayerInitter.InitializePlayer(opponent, node.OpponentConfig);
            BoardInitializer.InitializeBoard(node);
            // Board and events are set up before the player id data is checked, so a null id
            // result still reaches these steps and is passed to the events initializer.
            GameEventInitializer.InitializeEvents(node, playerIdData, opponentIdData);
            SendResultNotification(opponentIdData, playerIdData);
        }

        private void SendResultNotification(PlayerIdData opponentIdData, PlayerIdData playerIdData)
        {
            // If either player fails to initialize, the whole result becomes a failure.
            if(opponentIdData == null || playerIdData == null)
            {
                SendFailureNotification();
            }
            else
            {
                SendSuccessNotification(opponentIdData, playerIdData);
            }
        }

        private void SendSuccessNotification(PlayerIdData opponentIdData, PlayerIdData playerIdData)
        {
            var result = new GameInitializationData();
            result.PlayerIds.Add(opponentIdData);
            result.PlayerIds.Add(playerIdData);
            // With no handler attached, the notification is dropped.
            OnSuccess?.Invoke(result);
        }

        private void SendFailureNotification()
        {
            OnFailure?.Invoke();
        }
    }
}
