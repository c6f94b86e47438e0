/*
 * Base event config whose trigger and dismiss getters return null unless a subclass overrides
 * them.
 */
using BravoNor.Engine.Components;

namespace BravoNor.Core.Data
{
    [ExcludeFromCodeCoverage]
    public class GameEventConfig {
		public virtual GameEventTriggerConfig GetTriggerConfig() { return null; }
		public virtual GameEventDismissConfig GetDismissConfig() { return null; }
    }
}
