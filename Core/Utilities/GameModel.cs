/*
 * Holds per-game session facts: the local and opponent player entity ids, the current game state
 * and the last error. It answers ownership and faction questions by looking entities up in the
 * injected EntityModel.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;

namespace BravoNor.Core.Utilities
{
    public class GameModel
    {
        /// <summary>
        /// -1 means the id is not set yet, and GetFactionForPlayer throws InvalidPlayerIdException
        /// for it.
        /// </summary>
        public int LocalPlayerId = -1;
        public int OpponentPlayerId = -1;
        public GameState GameState;
        public GameError GameError;
        
        [Inject]
        public EntityModel EntityModel { private get; set; }
        
        public virtual bool IsLocalPlayer(Entity player)
        {
            return player.Id == LocalPlayerId;
        }

        public virtual bool IsLocalPlayer(int playerId)
        {
            return playerId == LocalPlayerId;
        }
        
        public virtual FactionType GetFactionForPlayer(int id)
        {
            if (-1 == id)
            {
                throw new InvalidPlayerIdException("Invalid player id: " + id);
            }

            var player = EntityModel.GetEntityById(id);
            // Any player entity without a Plants component is reported as ZOMBIE.
            return player.HasComponent<Plants>() ? FactionType.PLANTS : FactionType.ZOMBIE;
        }

        public virtual bool IsLocalPlayersCard(int cardEntityId)
        {
            var ownerComponent = EntityModel.GetEntityById(cardEntityId).GetComponent<Owner>();
            // A card without an Owner component is not counted as the local player's card.
            return ownerComponent != null && IsLocalPlayer(ownerComponent.OwnerId);
        }

        public virtual FactionType GetLocalPlayerFaction()
        {
            return GetFactionForPlayer(LocalPlayerId);
        }

        public virtual bool IsLocalPlayerPlants()
        {
            return GetLocalPlayerFaction() == FactionType.PLANTS;
        }

        /// <summary>
        /// Sets the state and the error together, so the Error state is paired with its cause.
        /// </summary>
        public void SetErrorState(GameError error)
        {
            GameState = GameState.Error;
            GameError = error;
        }
    }
}
