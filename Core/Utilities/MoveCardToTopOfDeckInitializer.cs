/*
 * Turns each MoveCardToTopOfDeckConfig among a node's game events into a new entity with a
 * MoveCardToTopOfDeck component holding the turn number and card guid. It also stores a query that
 * matches entities having the configured faction's class component. Game events of any other
 * config type are skipped.
 */
using BravoNor.Core.Data;
using BravoNor.Core.Factories;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Utilities
{
	public class MoveCardToTopOfDeckInitializer
	{
		[Inject] public EntityModel Model { private get; set; }
		[Inject] public InstanceManager Instances { private get; set; }

		public virtual void InitializeEvents(NodeConfig node)
		{
			foreach (GameEventConfig gameEventConfig in node.GameEvents)
			{
				var moveEventConfig = gameEventConfig as MoveCardToTopOfDeckConfig;
				if (moveEventConfig != null)
				{
					CreateEntityFromConfig(moveEventConfig);
				}
			}
		}

		private void CreateEntityFromConfig(MoveCardToTopOfDeckConfig moveCardConfig)
		{
			var moveCard = Model.CreateEntity();

			var component = moveCard.AddComponent<MoveCardToTopOfDeck>();
			component.TurnNumber = moveCardConfig.TurnNumber;
			component.CardGuid = moveCardConfig.CardGuid;

			//Setting up the query to find the player in the case the NPC will be performing the move.
			var query = Instances.Acquire<HasComponentQuery>();
            query.ComponentType = FactionUtils.GetFactionClassType(moveCardConfig.PlayerFaction);
			component.PlayerQuery = query;
		}
	}
}
