/*
 * Builds the composite validators used for the different kinds of play. Each method acquires fresh
 * pooled validator instances and a pooled list, and wraps them in a CompositeValidator with an And
 * or Or composition. The surprise-phase rule is itself a nested composite. The concede validator
 * is returned on its own.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Utilities
{
	public class ValidatorFactory
	{
		[Inject]
		public InstanceManager Instances { private get; set; }

		public virtual Validator CreatePlayCardValidator()
		{
			// The validators are added to the list in this order, which is the order the composite
			// receives. This full check is used for playing a card from hand.
			var compositValidators = Instances.Acquire<PoolableList<Validator>>(true);

			compositValidators.Add(Instances.Acquire<PlayerTurnValidator>(true));
			compositValidators.Add(CreateSurprisePhaseValidator());
			compositValidators.Add(Instances.Acquire<SuperblockCardValidator>(true));
			compositValidators.Add(Instances.Acquire<SunValidator>(true));
			compositValidators.Add(Instances.Acquire<AquaticValidator>(true));
			compositValidators.Add(Instances.Acquire<FighterValidator>(true));
			compositValidators.Add(Instances.Acquire<OneTimeEffectValidator>(true));
			compositValidators.Add(Instances.Acquire<InHandValidator>(true));
			compositValidators.Add(Instances.Acquire<UnplayableValidator>(true));
			compositValidators.Add(Instances.Acquire<EnvironmentValidator>(true));

			return CreateCompositeValidator(compositValidators, CompositeValidator.CompositionType.And);
		}

		/// <summary>
		/// A reduced set for superpowers. It has no turn, phase, sun, in-hand or environment
		/// validators.
		/// </summary>
		public virtual Validator CreatePlaySuperpowerValidator()
		{
			var compositValidators = Instances.Acquire<PoolableList<Validator>>(true);

			compositValidators.Add(Instances.Acquire<OneTimeEffectValidator>(true));
			compositValidators.Add(Instances.Acquire<FighterValidator>(true));
			compositValidators.Add(Instances.Acquire<AquaticValidator>(true));
			compositValidators.Add(Instances.Acquire<UnplayableValidator>(true));
			return CreateCompositeValidator(compositValidators, CompositeValidator.CompositionType.And);
		}

		/// <summary>
		/// Moving a card to a lane uses the same rule as lane validation.
		/// </summary>
		public virtual Validator CreateMoveCardToLaneValidator()
		{
			return CreateLaneValidator();
		}

		public virtual Validator CreateLaneValidator()
		{
			// A lane is valid only if it passes both OpenLaneValidator and AquaticValidator.
			var compositValidators = Instances.Acquire<PoolableList<Validator>>(true);
			compositValidators.Add(Instances.Acquire<OpenLaneValidator>(true));
			compositValidators.Add(Instances.Acquire<AquaticValidator>(true));
			return CreateCompositeValidator(compositValidators, CompositeValidator.CompositionType.And);
		}


		/// <summary>
		/// The same four validators as the superpower set, in a different order.
		/// </summary>
		public virtual Validator CreateForceToPlayCardValidator()
		{
			var compositValidators = Instances.Acquire<PoolableList<Validator>>(true);

			compositValidators.Add(Instances.Acquire<AquaticValidator>(true));
			compositValidators.Add(Instances.Acquire<FighterValidator>(true));
			compositValidators.Add(Instances.Acquire<OneTimeEffectValidator>(true));
			compositValidators.Add(Instances.Acquire<UnplayableValidator>(true));
			return CreateCompositeValidator(compositValidators, CompositeValidator.CompositionType.And);
		}

		/// <summary>
		/// The result is (whitelist Or CanPlayFighterInSurprisePhaseValidator) And blacklist. So a
		/// card can pass the first part through either the surprise-phase whitelist or the fighter
		/// permission, but it must still pass the main-phase blacklist.
		/// </summary>
		private Validator CreateSurprisePhaseValidator()
		{
			var compositValidators = Instances.Acquire<PoolableList<Validator>>(true);
			compositValidators.Add(Instances.Acquire<CardPhaseWhiteListValidator<Surprise, SurprisePhaseBlockingEffect>>(true));
			compositValidators.Add(Instances.Acquire<CanPlayFighterInSurprisePhaseValidator>(true));

			var whiteListComposition = CreateCompositeValidator(compositValidators, CompositeValidator.CompositionType.Or);

			var blackListValidator = Instances.Acquire<CardPhaseBlackListValidator<Surprise, MainPhaseBlockingEffect>>(true);

			// A second pooled list is needed because the first one is now owned by the Or
			// composite.
			var finalCompositValidators = Instances.Acquire<PoolableList<Validator>>(true);
			finalCompositValidators.Add(whiteListComposition);
			finalCompositValidators.Add(blackListValidator);

			return CreateCompositeValidator(finalCompositValidators, CompositeValidator.CompositionType.And);
		}

		private Validator CreateCompositeValidator(PoolableList<Validator> composits, CompositeValidator.CompositionType compositionType)
		{
			// The composite takes the list itself rather than a copy.
			var compositeValidator = Instances.Acquire<CompositeValidator>(true);
			compositeValidator.Composition = compositionType;
			compositeValidator.CompositValidators = composits;
			return compositeValidator;
		}

		public Validator CreateConcedeValidator()
		{
			return Instances.Acquire<ConcedeValidator>(true);
		}
}
}
