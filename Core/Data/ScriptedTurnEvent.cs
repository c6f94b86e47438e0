/*
 * Config data for scripted game events. A scripted turn lists card plays by card guid and lane
 * index, and a drag-to-lane tutorial and a pointer event carry asset paths with timing or
 * placement values. The tutorial config creates its own trigger and dismiss configs, while the
 * pointer config leaves them as null fields to be assigned; both return them through the base
 * getters. The scripted turn config does not override the getters, so for it they return null.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Data
{
    [ExcludeFromCodeCoverage]
    public class ScriptedPlayEventConfig {
        public int CardGuid;
        public int LaneIndex;
    }

    [ExcludeFromCodeCoverage]
    public class ScriptedTurnEventConfig : GameEventConfig {
        public int TurnNumber;
        public bool PlayDuringSurprise;
        public bool ContinuePlaying;
        /// <summary>
        /// The list reference is readonly, so plays are added to this list in place rather than
        /// replacing it.
        /// </summary>
        public readonly List<ScriptedPlayEventConfig> Plays = new List<ScriptedPlayEventConfig>();
    }

    public class DragCardToLaneTutorialEventConfig : GameEventConfig {
        public int TurnNumber;
        public float Delay;
        public string AssetPath;
        public readonly GameEventTriggerConfig TriggerConfig = new GameEventTriggerConfig();
        public readonly GameEventDismissConfig DismissConfig = new GameEventDismissConfig();
        public override GameEventTriggerConfig GetTriggerConfig() { return TriggerConfig; }
        public override GameEventDismissConfig GetDismissConfig() { return DismissConfig; }
    }

    public class PointerEventConfig : GameEventConfig
    {
        public GameEventTriggerConfig TriggerConfig;
        public GameEventDismissConfig DismissConfig;
        public string AssetPath;

        public PointerPositionType PointerPositionType;
        public int PointedCardGuid;
        public float DistanceFromTarget;
        public float X;
        public float Y;
        public float Z;
        public float R;
        public override GameEventTriggerConfig GetTriggerConfig() { return TriggerConfig; }
        public override GameEventDismissConfig GetDismissConfig() { return DismissConfig; }
    }
}
