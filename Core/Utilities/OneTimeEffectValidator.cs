/*
 * Validates the play of a burst card by checking its targets; a card that is not a burst card
 * passes at once. If the card has an on-play triggered, targeted effect entity, the play must
 * select at least one target and every selected target must be in that effect's valid target list.
 * Otherwise, some effect entity on the card only needs at least one valid target. A failure adds a
 * ServiceFailure to the shared errors list and returns false, and every pooled target list from
 * EffectEntityUtils is handed back to InstanceManager after use.
 */
using strange.extensions.injector.api;
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Utilities
{
	public class OneTimeEffectValidator : Validator, Poolable
	{
		[Inject]
		public EffectEntityUtils EffectEntityUtils { private get; set; }

		[Inject]
		public CardTypeUtils CardTypeUtils { private get; set; }

		[Inject]
		public InstanceManager Instances { private get; set; }

	    [Inject]
	    public EntityModel EntityModel { private get; set; }

		public bool Validate(Play play, PoolableList<ServiceFailure> errors)
		{
			if (!CardTypeUtils.IsBurstCard(play.CardId))
			{
				return true;
			}

			// With a targeted on-play effect the player's selections are checked; without one,
			// only the existence of some valid target is checked.
			Entity entity = EffectEntityUtils.GetFirstOnPlayTriggeredAndTargetedEffectEntity(play.CardId);

			if (entity == null)
			{
				return HasAnyTargets(play.CardId, errors);
			}
			
			PoolableList<int> validTargets = EffectEntityUtils.GetValidTargetsForEffectEntity(entity.Id);
			bool result = IsTargetingValid(validTargets, play.Targets, errors);
			
			// The list goes back to the pool only after IsTargetingValid has finished reading it.
			Instances.Return(validTargets);
			return result;
		}

	    private bool HasAnyTargets(int cardId, ICollection<ServiceFailure> errors)
	    {
		    EffectEntities entities = EntityModel.GetEntityById(cardId).GetComponent<EffectEntities>();
		    if (entities == null)
		    {
			    errors.Add(ServiceFailure.BurstCardHasNoEffectEntity);
			    return false;
		    }

		    // Stops at the first effect with a nonempty target list; that list is returned to the
		    // pool on both the success path and the loop path.
		    foreach(int effectId in entities.EntityIds)
		    {
				PoolableList<int> validTargets = EffectEntityUtils.GetValidTargetsForEffectEntity(effectId);
				
				if( validTargets.Count > 0)
				{
					Instances.Return(validTargets);
					return true;
				}
				Instances.Return(validTargets);
			}

		    errors.Add(ServiceFailure.TargetingNotFound);
		    return false;
	    }

		private bool IsTargetingValid(ICollection<int> validTargets, IEnumerable<int> selectedTargets, ICollection<ServiceFailure> errors)
		{
			// An empty valid list fails with TargetingNotFound before any selection is looked at.
			if (validTargets.Count == 0)
			{
				errors.Add(ServiceFailure.TargetingNotFound);
				return false;
			}

		    bool hasAnyTarget = false;
			// The first selection outside the valid list fails at once with NotValidTarget; for
			// example, valid {4,7} and selected {4,9} fails at 9. An empty selection leaves
			// hasAnyTarget false and fails with TargetingNotFound.
			foreach (int target in selectedTargets)
			{
				hasAnyTarget = true;
				if (!validTargets.Contains(target)) {
					errors.Add(ServiceFailure.NotValidTarget);
					return false;
				}
			}
			if (!hasAnyTarget)
			{
				errors.Add(ServiceFailure.TargetingNotFound);
			}
			return hasAnyTarget;
		}

		public void HandleReturnToPool(InstanceManager instanceManager)
		{
		}
	}
}
