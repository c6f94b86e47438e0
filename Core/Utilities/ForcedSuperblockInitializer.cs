/*
 * Turns each superblock event in a node config into a new entity carrying a ForcedSuperblock
 * component. The component copies the event's turn number and the card to draw, and stores the
 * faction as its component class type.
 */
using BravoNor.Core.Data;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public class ForcedSuperblockInitializer
    {
        [Inject]
        public EntityModel EntityModel { private get; set; }

        public void InitializeForcedSuperblocks(NodeConfig nodeConfig)
        {
            foreach (var gameEvent in nodeConfig.GameEvents)
            {
                var superblockEventConfig = gameEvent as SuperblockEventConfig;
                if (superblockEventConfig != null)
                {
                    var superblockEntity = EntityModel.CreateEntity();
                    var forcedSuperblock = superblockEntity.GetOrAddComponent<ForcedSuperblock>();
                    forcedSuperblock.TurnNumber = superblockEventConfig.TurnNumber;
                    forcedSuperblock.CardToDrawId = superblockEventConfig.CardToDrawId;
                    // Stores a Type rather than the enum. A Zombies faction becomes
                    // typeof(Zombies), and any other value becomes typeof(Plants).
                    forcedSuperblock.FactionType = FactionUtils.GetFactionClassType(superblockEventConfig.Faction);
                }
            }
        }
    }
}
