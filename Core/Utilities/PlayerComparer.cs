/*
 * Matches an effect when the stored query accepts the first player of the configured faction,
 * using a query context built from that effect. The faction's class type and the player are looked
 * up again on every call, and the context is returned to the pool after each check.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Core.Systems.Utilities;

namespace BravoNor.Core.Utilities
{
	public class PlayerComparer : EffectComparer
	{
		private readonly FactionType Faction;
		private readonly EntityQuery Query;
		private readonly PlayerEntityFinder PlayerFinder;
		private readonly InstanceManager Instances;

		public PlayerComparer(FactionType faction, EntityQuery query, PlayerEntityFinder playerFinder, InstanceManager instances)
		{
			Faction = faction;
			Query = query;
			PlayerFinder = playerFinder;
			Instances = instances;
		}

		public bool Matches(Effect effect)
		{
            System.Type factionClassType = FactionUtils.GetFactionClassType(Faction);
			var player = PlayerFinder.FindFirstPlayerEntityOfFaction(factionClassType);
			EntityQueryContext context = effect.ToEntityQueryContext(Instances);
			bool matches = Query.Matches(player, context);
			Instances.Return(context);
			return matches;
		}
	}
}
