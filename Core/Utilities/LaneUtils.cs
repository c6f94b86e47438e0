/*
 * Creates lane entities and converts between LaneType values and terrain component types. Every
 * lane entity gets a Lane component; the overloads then either set its CombatOrderIndex or add the
 * terrain component that matches a LaneType. GetTerrainTypeFromLaneType and GetLaneTypeFromEntity
 * are inverses for Grassland, Water and HighGround, so a lane created with LaneType.Water reads
 * back as Water.
 */
using System;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using Component = BravoNor.Engine.Component;
using Lane = BravoNor.Engine.Components.Lane;

namespace BravoNor.Core.Utilities
{
    public static class LaneUtils
    {
        public static Entity CreateLane(EntityModel model)
        {
            Entity laneEntity = model.CreateEntity();
            laneEntity.AddComponent<Lane>();
            return laneEntity;
        }

        public static Entity CreateLane(EntityModel model, int combatOrderIndex)
        {
            Entity laneEntity = CreateLane(model);
            laneEntity.GetComponent<Lane>().CombatOrderIndex = combatOrderIndex;
            return laneEntity;
        }

        /// <summary>
        /// The component is added by its runtime Type instead of a generic argument, which lets
        /// CreateLane apply a type chosen from a LaneType value.
        /// </summary>
        public static void SetTerrainType(Entity laneEntity, Type terrainType)
        {
            laneEntity.AddComponent(terrainType);
        }

        public static Entity CreateLane(EntityModel model, LaneType laneType)
        {
           Type terrainType = GetTerrainTypeFromLaneType(laneType);
           Entity laneEntity = CreateLane(model);
           SetTerrainType(laneEntity, terrainType);
           return laneEntity;
        }

        public static LaneType GetLaneTypeFromEntity(Entity entity)
        {
            // The checks run grass, then water, then high ground, so an entity with several
            // terrain components reports the first match. An entity with none reports None.
            if (entity.HasComponent<GrassTerrain>())
            {
                return LaneType.Grassland;
            }
            if (entity.HasComponent<WaterTerrain>())
            {
                return LaneType.Water;
            }
            if (entity.HasComponent<HighgroundTerrain>())
            {
                return LaneType.HighGround;
            }

            return LaneType.None;
        }

        public static Type GetTerrainTypeFromLaneType(LaneType laneType)
        {
            // LaneType.None and any value not listed below leave this null.
            Type terrainType = null;
            switch (laneType)
            {
                case LaneType.Grassland:
                    {
                        terrainType = typeof(GrassTerrain);
                        break;
                    }
                case LaneType.Water:
                    {
                        terrainType = typeof(WaterTerrain);
                        break;
                    }
                case LaneType.HighGround:
                    {
                        terrainType = typeof(HighgroundTerrain);
                        break;
                    }
            }
            return terrainType;
        }

        public static int GetCombatOrderIndex(Entity lane)
        {
            Lane component = lane.GetComponent<Lane>();
            // An entity with no Lane component yields -1 instead of throwing.
            return component == null ? -1 : component.CombatOrderIndex;
        }
    }
}
