/*
 * Creates a new entity that serves as a superpower pool, carrying a SuperpowerPool component with
 * the shuffle flag and an OrderedCardPool component.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
	public static class SuperpowerPoolUtils
	{
		public static Entity CreateSuperpowerPool(EntityModel model, bool shuffleAtStart)
		{
			var superpowerPoolEntity = model.CreateEntity();
			var component = superpowerPoolEntity.AddComponent<SuperpowerPool>();
			component.ShuffleAtStartOfGame = shuffleAtStart;
			superpowerPoolEntity.AddComponent<OrderedCardPool>();
			return superpowerPoolEntity;
		}
	}
}
