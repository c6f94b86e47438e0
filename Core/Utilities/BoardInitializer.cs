/*
 * Builds the starting board entities from a node config. It creates one entity tagged
 * OneTimeEffectZone, then one lane entity for each lane entry whose type is not Null. Each lane
 * gets its combat order index and the board-wide environment-cancel flag copied from the config.
 */
using BravoNor.Core.Data;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;

namespace BravoNor.Core.Utilities
{
    public class BoardInitializer
    {
        [Inject]
        public EntityModel EntityModel { private get; set; }
        
        public virtual void InitializeBoard(NodeConfig nodeConfig)
        {
            CreateOneTimeEffectZone();
            CreateLanes(nodeConfig);
        }

        private void CreateOneTimeEffectZone()
        {
            var OneTimeEffectZoneEntity = EntityModel.CreateEntity();
            OneTimeEffectZoneEntity.AddComponent<OneTimeEffectZone>();
        }

        private void CreateLanes(NodeConfig nodeConfig)
        {
            int combatOrderIndex = 0;
            foreach (var laneConfig in nodeConfig.BoardConfig.LaneEntries)
            {
                if (laneConfig.LaneType != LaneType.Null)
                {
                    var lane = LaneUtils.CreateLane(EntityModel, laneConfig.LaneType);

                    var laneComponent = lane.GetComponent<Lane>();
                    laneComponent.CombatOrderIndex = combatOrderIndex;
                    laneComponent.CancelsEnvironmentOnPlay = nodeConfig.BoardConfig.CancelEnvironmentsOnPlay;
                }

                // The index advances for every entry, including Null ones, so it matches the
                // entry's position in LaneEntries: with entries [A, Null, B], lane B gets index 2
                // and index 1 is unused.
                combatOrderIndex++;
            }
        }
    }
}
