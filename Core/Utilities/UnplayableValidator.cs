/*
 * Rejects plays whose card entity has the Unplayable component, adding CardUnplayable to the
 * errors.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Utilities
{
	public class UnplayableValidator : Validator, Poolable
	{
		[Inject]
		public EntityModel EntityModel { private get; set; }

		/// <summary>
		/// Nothing is reset here. The class holds only injected services.
		/// </summary>
		public void HandleReturnToPool(InstanceManager instanceManager)
		{

		}

		public bool Validate(Play play, PoolableList<ServiceFailure> errors)
		{
			bool playIsUnplayable = EntityModel.GetEntityById(play.CardId).HasComponent<Unplayable>();
			if (playIsUnplayable)
			{
				errors.Add(ServiceFailure.CardUnplayable);
			}
			return !playIsUnplayable;
		}
	}
}
