/*
 * Checks whether a play can be paid for in sun. The checks run in order: components, free cost,
 * then balance. Each failure adds one ServiceFailure to the error list and returns false.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Utilities
{
	public class SunValidator : Validator, Poolable
	{
		[Inject]
		public EntityModel EntityModel { private get; set; }

		[Inject]
		public SunCountCalculator SunCountCalculator { private get; set; }

		[Inject]
		public SunCostCalculator SunCostCalculator { private get; set; }
		
		public bool Validate(Play play, PoolableList<ServiceFailure> errors)
		{
			var cardEntity = EntityModel.GetEntityById(play.CardId);
			var playerEntity = EntityModel.GetEntityById(play.PlayerId);

			// Both entities must exist, the card must have SunCost, and the player must have
			// SunCounter, otherwise CantValidateSun is reported. This check runs first, so a free
			// card without SunCost still fails.
			if(ValidateComponents(cardEntity, playerEntity) == false)
			{
				errors.Add(ServiceFailure.CantValidateSun);
				return false;
			}

			// A FreeSunCost card passes without any cost or balance check.
			if (CardIsMarkedIsFree(cardEntity))
			{
				return true;
			}
			
			// The calculated cost must not exceed the available sun. For example, a cost of 4 with
			// 3 available fails with InvalidSun, while a cost of 3 with 3 available passes.
			if(CheckSunCostWithBalance(cardEntity, playerEntity) == false)
			{
				errors.Add(ServiceFailure.InvalidSun);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Nothing is reset here. The class holds only injected services.
		/// </summary>
		public void HandleReturnToPool(InstanceManager instanceManager)
		{
		}

		private bool CardIsMarkedIsFree(Entity cardEntity)
		{
			return cardEntity != null && cardEntity.HasComponent<FreeSunCost>();
		}

		private bool ValidateComponents(Entity cardEntity, Entity playerEntity)
		{
			bool cardIsValid = cardEntity != null && cardEntity.HasComponent<SunCost>();
			bool playerIsValid = playerEntity != null && playerEntity.HasComponent<SunCounter>();

			return cardIsValid && playerIsValid;
		}

		private bool CheckSunCostWithBalance(Entity cardEntity, Entity playerEntity)
		{
			var sunCost = SunCostCalculator.CalculateSunCost(cardEntity.GetComponent<SunCost>());
			var availableSun = GetSunAvailable(playerEntity);

			return sunCost <= availableSun;
		}

		private int GetSunAvailable(Entity playerEntity)
		{
			SunCounter sunCountComponent = playerEntity.GetComponent<SunCounter>();
			return SunCountCalculator.GetAvailableSun(sunCountComponent);
		}
	}
}
