/*
 * At each turn start, queues per-turn draws for every hand that has a Hand, DeckAssociation,
 * DrawConfig and TurnCounter. Hands whose TurnCounter is zero are skipped. Every other hand gets
 * one DrawCardEffect per card in NumToDrawFromDeckPerTurn, added after the current group. The
 * draws themselves run later in DrawCardSystem, which may cancel any of them.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Systems
{
	public class DrawCardsEachTurnSystem : EffectSystem
	{
		/// <summary>
		/// Built once per instance and requiring all four components, so a hand without a
		/// TurnCounter never draws here. DrawHandSystem's query does not require one.
		/// </summary>
		private readonly EntityQuery HandQuery = CreateHandQuery();

		[Inject]
		public InstanceManager Instances { private get; set; }

		[Inject]
		public EntityFinder Finder { private get; set; }

		[Inject]
		public EffectCollection Effects { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<TurnStartEffect>(ProcessEffect);
		}

		public void ProcessEffect(TurnStartEffect effect)
		{
			foreach (Entity handEntity in Finder.FindEntities(HandQuery))
			{
				TryDrawHand(handEntity);
			}
		}

		private static EntityQuery CreateHandQuery()
		{
			var allQuery = new CompositeAllQuery();
			allQuery.AddQuery(new HasComponentQuery(typeof(Hand)));
			allQuery.AddQuery(new HasComponentQuery(typeof(DeckAssociation)));
			allQuery.AddQuery(new HasComponentQuery(typeof(DrawConfig)));
			allQuery.AddQuery(new HasComponentQuery(typeof(TurnCounter)));
			return allQuery;
		}

		private void TryDrawHand(Entity handEntity)
		{
			var turnCounter = handEntity.GetComponent<TurnCounter>();
			// A count of 0 skips the hand for this turn; any positive count draws the configured
			// number.
			if (turnCounter.Count > 0)
			{
				DrawHand(handEntity);
			}
		}

		private void DrawHand(Entity handEntity)
		{
			var deckRef = handEntity.GetComponent<DeckAssociation>();
			int numCardsToDraw = GetNumCardsToDraw(handEntity);

			// A NumToDrawFromDeckPerTurn of 0 or less queues nothing.
			for (int i = 0; i < numCardsToDraw; i++)
			{
				AddDrawCardEffect(handEntity, deckRef);
			}
		}

		private int GetNumCardsToDraw(Entity handEntity)
		{
			var drawConfig = handEntity.GetComponent<DrawConfig>();
			return drawConfig.NumToDrawFromDeckPerTurn;
		}

		private void AddDrawCardEffect(Entity handEntity, DeckAssociation deckRef)
		{
			DrawCardEffect drawCardEffect = Instances.Acquire<DrawCardEffect>();
			Owner owner = handEntity.GetComponent<Owner>();
			// TargetId is the hand owner's id, not the hand's. DrawCardSystem finds the deck and
			// hand through DeckId and HandId.
			drawCardEffect.TargetId = owner.OwnerId;
			drawCardEffect.DeckId = deckRef.DeckEntityId;
			drawCardEffect.HandId = handEntity.Id;
			// Each draw goes in as its own single-effect array, so each one is queued separately.
			Effects.AddAfterCurrentGroup(new Effect[] { drawCardEffect });
		}
	}
}
