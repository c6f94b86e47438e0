/*
 * Runs every node-level setup step in one fixed sequence. Lane cards come first, followed by
 * scripted plays, forced superblocks, lane creation events, top-of-deck moves, board abilities and
 * forced superpower draws. Each step reads the same node config, and only the lane card step
 * receives the two players.
 */
using BravoNor.Core.Data;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public class GameEventInitializer
    {
        [Inject]
        public CardsInLaneInitializer CardsInLaneInitializer { private get; set; }

        [Inject]
        public ScriptedPlayInitializer ScriptedPlayInitializer { private get; set; }

        [Inject]
        public CreateLaneInitializer CreateLaneInitializer { private get; set; }

        [Inject]
        public MoveCardToTopOfDeckInitializer MoveCardToTopOfDeckInitializer { private get; set; }

        [Inject]
        public ForcedSuperblockInitializer ForcedSuperblockInitializer { private get; set; }

        [Inject]
        public BoardAbilityInitializer BoardAbilityInitializer { private get; set; }

        [Inject]
        public ForceSuperpowerDrawInitializer ForcedSuperpowerDrawInitializer { private get; set; }

        public virtual void InitializeEvents(NodeConfig nodeData, PlayerIdData playerIdData, PlayerIdData opponentIdData)
        {
            // Only this step is given the player ids, because it needs them to assign card owners.
            CardsInLaneInitializer.InitializeCards(nodeData, playerIdData, opponentIdData);
            ScriptedPlayInitializer.InitializeScriptedPlays(nodeData);
            ForcedSuperblockInitializer.InitializeForcedSuperblocks(nodeData);
            CreateLaneInitializer.InitializeEvents(nodeData);
            MoveCardToTopOfDeckInitializer.InitializeEvents(nodeData);
            BoardAbilityInitializer.InitializeBoardAbilities(nodeData);
            ForcedSuperpowerDrawInitializer.InitializeEvents(nodeData);
        }
    }
}
