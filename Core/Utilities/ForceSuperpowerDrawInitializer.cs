/*
 * Reads a node's game events and handles each ForceSuperpowerDrawConfig among them. It appends
 * that config's card ids to the DrawOrder component on the superpower pool of the first player of
 * the configured faction. Events of any other type are ignored.
 */
using BravoNor.Core.Data;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;

namespace BravoNor.Core.Utilities
{
    public class ForceSuperpowerDrawInitializer 
    {
        [Inject]
        public PlayerEntityFinder PlayerFinder { private get; set; }
        
        [Inject]
        public EntityModel Model { private get; set; }
        
        public virtual void InitializeEvents(NodeConfig node)
        {
            foreach (var gameEvent in node.GameEvents)
            {
                var forceDrawConfig = gameEvent as ForceSuperpowerDrawConfig;
                if (forceDrawConfig != null)
                {
                    AddForceDraw(forceDrawConfig);
                }
            }
        }
        
        void AddForceDraw(ForceSuperpowerDrawConfig forceDrawConfig)
        {
            var playerType = FactionUtils.GetFactionClassType(forceDrawConfig.PlayerFaction);
            var playerEntity = PlayerFinder.FindFirstPlayerEntityOfFaction(playerType);
            // If no player of that faction exists, the config is dropped without an error.
            if (playerEntity != null)
            {
                var superpowerPool = PlayerUtils.GetSuperpowerPoolEntityFromPlayer(playerEntity, Model);
                // GetOrAddComponent lets several configs for the same faction accumulate: ids are
                // appended in event order, and duplicates are kept.
                var drawOrder = superpowerPool.GetOrAddComponent<DrawOrder>();
                drawOrder.CardIds.AddRange(forceDrawConfig.CardIds);
            }
        }
    }
}
