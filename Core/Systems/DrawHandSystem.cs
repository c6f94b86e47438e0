/*
 * Sets up the opening deal when a game starts. ProcessEffect adds groups in call order: a
 * draw-hand phase-start message, then a block for each hand with a Hand, DeckAssociation and
 * DrawConfig, then a phase-end message. Each hand's block is a DrawPlayerHandRecord message aimed
 * at its owner, its InitialDrawsFromDeck draw effects and a MarkInitialDrawEffect. No cards move
 * here; the queued effects do the work when processed.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
	public class DrawHandSystem : EffectSystem
	{
		private readonly EntityQuery HandQuery = CreateHandQuery();

		[Inject]
		public EffectCollection Effects { private get; set; }

		[Inject]
		public EntityFinder Finder { private get; set; }

		[Inject]
		public InstanceManager InstanceManager { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<StartGameEffect>(ProcessEffect);
		}

		public void ProcessEffect(StartGameEffect effect)
		{
			// Keeping these three calls in this order keeps every hand's groups between the start
			// and end phase messages.
			AddPhaseStartEffect();
			DrawEachHand();
			AddPhaseEndEffect();
		}

		private void AddPhaseStartEffect()
		{
			GenericMessageEffect phaseEffect = InstanceManager.Acquire<GenericMessageEffect>();
			phaseEffect.RecordType = typeof(DrawHandPhaseStartRecord);
			Effects.AddGroup(new Effect[] { phaseEffect });
		}

		private void AddPhaseEndEffect()
		{
			GenericMessageEffect phaseEffect = InstanceManager.Acquire<GenericMessageEffect>();
			phaseEffect.RecordType = typeof(DrawHandPhaseEndRecord);
			Effects.AddGroup(new Effect[] { phaseEffect });
		}

		private void DrawEachHand()
		{
			foreach (Entity handEntity in Finder.FindEntities(HandQuery))
			{
				// A message effect tagged with DrawPlayerHandRecord and aimed at the hand's owner
				// id opens each hand's block, ahead of that hand's draws.
				GenericMessageEffect drawEffect = InstanceManager.Acquire<GenericMessageEffect>();
				drawEffect.RecordType = typeof(DrawPlayerHandRecord);
				var owner = handEntity.GetComponent<Owner>();
				drawEffect.TargetId = owner.OwnerId;
				Effects.AddGroup(new Effect[] { drawEffect });

				DrawCardsFromDeck(handEntity);
				// The mark effect targets the hand entity itself and is added after that hand's
				// draw effects. It is still added when InitialDrawsFromDeck is 0 and no draws were
				// queued.
				MarkCardsAsInitialDraw(handEntity);
			}
		}

		private static EntityQuery CreateHandQuery()
		{
			var allQuery = new CompositeAllQuery();
			allQuery.AddQuery(new HasComponentQuery(typeof(Hand)));
			allQuery.AddQuery(new HasComponentQuery(typeof(DeckAssociation)));
			allQuery.AddQuery(new HasComponentQuery(typeof(DrawConfig)));
			// Unlike the per-turn draw query, no TurnCounter is needed, so every hand with these
			// three components gets an opening draw.
			return allQuery;
		}

		private void MarkCardsAsInitialDraw(Entity handEntity)
		{
			MarkInitialDrawEffect markEffect = InstanceManager.Acquire<MarkInitialDrawEffect>();
			markEffect.TargetId = handEntity.Id;
			Effects.AddGroup(new Effect[] { markEffect });
		}

		private void DrawCardsFromDeck(Entity handEntity)
		{
			var deckRef = handEntity.GetComponent<DeckAssociation>();
			var drawConfig = handEntity.GetComponent<DrawConfig>();
			int numCardsToDraw = drawConfig.InitialDrawsFromDeck;

			for (int i = 0; i < numCardsToDraw; i++)
			{
				AddDrawCardEffect(handEntity, deckRef);
			}
		}

		private void AddDrawCardEffect(Entity handEntity, DeckAssociation deckRef)
		{
			DrawCardEffect drawCardEffect = InstanceManager.Acquire<DrawCardEffect>();
			// No TargetId is set here, unlike per-turn draws, which set it to the owner.
			// DrawCardSystem needs only DeckId and HandId.
			drawCardEffect.DeckId = deckRef.DeckEntityId;
			drawCardEffect.HandId = handEntity.Id;
			Effects.AddGroup(new Effect[] { drawCardEffect });
		}
	}
}
