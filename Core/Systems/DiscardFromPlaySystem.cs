/*
 * Finishes removing cards that DestroyCardSystem marked. On a DiscardFromPlayEffect, a target
 * carrying MarkedForDeath is put into limbo with its last locations. It is then taken out of
 * one-time effect zones and its lane, and unmarked. Any killer tracking it is credited, and a
 * record is written. A target without the marker is ignored and the effect is not cancelled.
 */
using System.Collections.Generic;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
	public class DiscardFromPlaySystem : EffectSystem
	{
		/// <summary>
		/// Matches every entity with a LaneCombatHistory; MarkKiller scans these for the discarded
		/// card's id.
		/// </summary>
		private readonly EntityQuery KillerQuery = new HasComponentQuery(typeof(LaneCombatHistory));

		[Inject]
		public EntityModel Model { private get; set; }

		[Inject]
		public LaneModifier LaneModifier { private get; set; }

		[Inject]
		public OneTimeEffectZoneModifier OneTimeEffectZoneModifier { private get; set; }

		[Inject]
		public History History { private get; set; }

		[Inject]
		public EntityFinder Finder { private get; set; }

		[Inject]
		public CardTypeUtils CardTypeUtils { private get; set; }

		[Inject]
		public LocationFinder LocationFinder { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<DiscardFromPlayEffect>(ProcessEffect);
		}

		public void ProcessEffect(DiscardFromPlayEffect effect)
		{
			Entity targetEntity = Model.GetEntityById(effect.TargetId);
			if (ShouldDiscard(targetEntity))
			{
				DiscardCard(effect, targetEntity);
			}
		}

		private static bool ShouldDiscard(Entity card)
		{
			return card.HasComponent<MarkedForDeath>();
		}

		private void DiscardCard(DiscardFromPlayEffect effect, Entity card)
		{
			// Read before the card is moved, so the record describes the card as it was while in
			// play.
			bool wasFaceDown = CardTypeUtils.IsType<FaceDown>(card.Id);
			// Limbo is set up before the zone removal below, so the locations it stores are the
			// ones the card held while still in play.
			PutCardInLimbo(card);
			RemoveCardFromPreviousPlayableZones(card.Id);
			// Clearing the marker makes a repeated DiscardFromPlayEffect for the same card fail
			// ShouldDiscard and do nothing.
			card.RemoveComponent<MarkedForDeath>();
			MarkKiller(card.Id);
			RecordCardDiscarded(effect, wasFaceDown);
		}

		private void PutCardInLimbo(Entity card)
		{
			InLimbo limbo = card.AddComponent<InLimbo>();
			IList<int> locationIds = LocationFinder.FindLocationIds(card);
			limbo.AddLastLocations(locationIds);
		}

		/// <summary>
		/// Tells the potential killer that it in fact killed a card.
		/// </summary>
		private void MarkKiller(int targetId)
		{
			IList<Entity> potentialKillers = Finder.FindEntities(KillerQuery);
			// Every killer whose PotentialVictims contains this card is flagged, so one discard
			// can credit several killers. This method only ever sets KilledACard and never clears
			// it.
			foreach (Entity killer in potentialKillers)
			{
				LaneCombatHistory history = killer.GetComponent<LaneCombatHistory>();
				if (history.PotentialVictims.Contains(targetId))
				{
					history.KilledACard = true;
				}
			}
		}

		private void RemoveCardFromPreviousPlayableZones(int cardId)
		{
			OneTimeEffectZoneModifier.RemoveCardFromOneTimeEffectZones(cardId);
			LaneModifier.RemoveCardFromLane(cardId);
		}

		private void RecordCardDiscarded(DiscardFromPlayEffect effect, bool wasFaceDown)
		{
			History.AddRecord<DiscardFromPlayRecord>().SetDataFromEffect(effect, wasFaceDown);
		}
	}
}
