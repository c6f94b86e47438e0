/*
 * Checks that a fighter card may be placed in every lane named by the play's targets, as seen from
 * the side of the card's owner. A lane passes if it has no fighter list for that player. It also
 * passes if it holds a single other fighter and either the card or that fighter has Teamup. A card
 * without an Owner, or any target that is not a lane, fails the whole play, and no errors are
 * added to the list.
 */
using strange.extensions.injector.api;
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;


namespace BravoNor.Core.Utilities
{
	public class OpenLaneValidator : Validator, Poolable
	{
		[Inject]
		public EntityModel EntityModel { private get; set; }

		public bool Validate(Play play, PoolableList<ServiceFailure> errors)
		{
			Entity fighter = EntityModel.GetEntityById(play.CardId);
			Owner owner = fighter.GetComponent<Owner> ();
			if (owner == null)
			{
				return false;
			}
			int playerId = owner.OwnerId;
			foreach (int laneId in play.Targets)
			{
				Lane lane = EntityModel.GetEntityById(laneId).GetComponent<Lane>();
				if (!IsValidLane(lane, fighter, playerId))
				{
					return false;
				}
			}

			return true;
		}

		private bool IsValidLane(Lane lane, Entity cardEntity, int cardOwnerId)
		{
			if (lane == null)
			{
				return false;
			}

			//We are allowed to play on a lane that currently has no fighters
			IList<int> fighterIds = lane.GetFightersForPlayer(cardOwnerId);
			if (fighterIds == null)
			{
				return true;
			}

			return IsValidCardForOtherFightersInLane(cardEntity, fighterIds);
		}

		private bool IsValidCardForOtherFightersInLane(Entity cardEntity, IList<int> fighterIds)
		{
			// Two fighters for one player is the cap per lane.
			if (fighterIds.Count >= 2)
			{
				return false;
			}

			if (fighterIds.Contains(cardEntity.Id))
			{
				return false;
			}

			// For example, with fighter X already in the lane, a card with Teamup passes;
			// otherwise X itself must have Teamup.
			if (cardEntity.HasComponent<Teamup>())
			{
				return true;
			}

			return EntityModel.GetEntityById(fighterIds[0]).HasComponent<Teamup>();
		}

		public void HandleReturnToPool(InstanceManager instanceManager)
		{
		}
	}
}
