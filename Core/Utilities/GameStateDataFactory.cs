/*
 * Builds a GameStateData snapshot from the effect at the top of the effect collection. No effect
 * gives Uninitialized. A LoseEffect or ConcedeEffect gives GameOver with Loss or Concession, and
 * any other effect gives Playing. When the effect's player entity exists, that player fills the
 * active slot and the opponent found by faction fills the inactive slot, which GameStateData
 * reports as the winner once the game is over.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using strange.extensions.injector.api;

namespace BravoNor.Core.Utilities
{
    public class GameStateDataFactory
    {
        [Inject]
        public EffectCollection Effects { private get; set; }

        [Inject]
        public EntityModel Model { private get; set; }
        
        [Inject]
        public PlayerEntityFinder PlayerFinder { private get; set; }

        public virtual GameStateData CreateGameStateData()
        {
            var gameStateData = new GameStateData();
            
            // Only the top effect is consulted; it decides both the active player and the kind of
            // game over.
            var currentEffect = Effects.Peek();            
            SetStateFromBlockingEffect(currentEffect, gameStateData);

            return gameStateData;
        }

        private void SetStateFromBlockingEffect(Effect currentEffect, GameStateData data)
        {
            if (currentEffect == null)
            {
                SetUninitializedState(data);
            }
            else
            {
                SetInitializedState(data, currentEffect);
            }
        }

        private void SetInitializedState(GameStateData data, Effect currentEffect)
        {
            // Player data is filled before the state is chosen, so it is present for both Playing
            // and GameOver.
            AddPlayerData(currentEffect, data);
            if (currentEffect is LoseEffect)
            {
                data.CurrentState = GameState.GameOver;
                data.EndState = GameOverState.Loss;
            }
            else if (currentEffect is ConcedeEffect)
            {
                data.CurrentState = GameState.GameOver;
                data.EndState = GameOverState.Concession;
            }
            else
            {
                data.CurrentState = GameState.Playing;
                data.EndState = GameOverState.None;
            }
        }

        static void SetUninitializedState(GameStateData data)
        {
            data.CurrentState = GameState.Uninitialized;
            data.EndState = GameOverState.None;
        }

        void SetPlayerDataFromEntity(PlayerIdData data, Entity entity)
        {
            data.EntityId = entity.Id;
            // The guid comes from Player.GetGuidFromEntity, while EntityId keeps the engine entity
            // id.
            data.PlayerId = Player.GetGuidFromEntity(entity);
        }
        
        void AddPlayerData(Effect currentEffect, GameStateData data)
        {
            int playerId = currentEffect.PlayerId;
            var playerEntity = Model.GetEntityById(playerId);
            // If the effect's player id has no entity, both player slots keep their defaults and
            // no opponent lookup happens.
            if (playerEntity != null)
            {
                var faction = FactionUtils.GetFactionType(playerEntity);
                SetPlayerDataFromEntity(data.ActivePlayerData, playerEntity);
                SetInactivePlayerData(data, faction);
            }
        }

        void SetInactivePlayerData(GameStateData data, FactionType activePlayerFaction)
        {
            // The opponent is found from the active player's faction, not from any stored pairing.
            var inactivePlayerId = PlayerFinder.GetOpponentId(activePlayerFaction);
            var inactivePlayerEntity = Model.GetEntityById(inactivePlayerId);
            if (inactivePlayerEntity != null)
            {
                SetPlayerDataFromEntity(data.InactivePlayerData, inactivePlayerEntity);
            }
        }
    }
}
