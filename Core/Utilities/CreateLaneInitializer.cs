/*
 * Turns the node's CreateLane event configs into entities. Each such config gets one new entity
 * carrying a CreateLane component, with lane index, turn number, lane type and asset id copied
 * across. Other event config types are skipped.
 */
using BravoNor.Core.Data;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public class CreateLaneInitializer
    {
        [Inject]
        public EntityModel Model { private get; set; }

        public virtual void InitializeEvents(NodeConfig nodeData)
        {
            foreach (var gameEventConfig in nodeData.GameEvents)
            {
                ProcessGameEventConfig(gameEventConfig);
            }
        }

        void ProcessGameEventConfig(GameEventConfig gameEventConfig)
        {
            // Uses a type test to filter. Non-CreateLane events are left for the other
            // initializers, and duplicate configs each produce their own entity.
            var createLaneConfig = gameEventConfig as CreateLaneConfig;
            if (createLaneConfig != null)
            {
                AddCreateLaneEntity(createLaneConfig);
            }
        }

        void AddCreateLaneEntity(CreateLaneConfig createLaneConfig)
        {
            var entity = Model.CreateEntity();
            var createLaneComponent = entity.AddComponent<CreateLane>();
            createLaneComponent.LaneIndex = createLaneConfig.LaneIndex;
            createLaneComponent.TurnNumber = createLaneConfig.TurnNumber;
            createLaneComponent.LaneType = createLaneConfig.LaneType;
            createLaneComponent.AssetId = createLaneConfig.AssetId;
        }
    }
}
