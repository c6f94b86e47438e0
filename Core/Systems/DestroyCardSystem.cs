/*
 * Handles a destroy request by marking the card rather than removing it. ProcessEffect looks up
 * the target and checks IsValidTarget. A valid target gets a MarkedForDeath component, the
 * effect's source is noted as a potential killer, and a DestroyCardRecord is written. Any other
 * target cancels the effect. DiscardFromPlaySystem later discards only cards that carry this
 * marker.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Systems
{
	/// <summary>
	/// Handles mechanics associated with cards being destroyed.
	/// </summary>
	/// Marks a valid target for death, remembers the source as a potential killer and
	/// adds a record to History. Invalid targets cancel the effect.
	public class DestroyCardSystem : EffectSystem
	{
		[Inject]
		public EntityModel Entities {  private get; set; }

		[Inject]
		public History History { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<DestroyCardEffect>(ProcessEffect);
		}

		public void ProcessEffect(DestroyCardEffect effect)
		{
			Entity targetEntity = Entities.GetEntityById(effect.TargetId);
			if (IsValidTarget(targetEntity))
			{
				DestroyTarget(effect, targetEntity);
			}
			else
			{
				effect.Cancel();
			}
		}

		private void DestroyTarget(Effect effect, Entity targetEntity)
		{
			targetEntity.AddComponent<MarkedForDeath>();
			KillerRecorder.AddPotentialKiller(targetEntity, effect.SourceId);
			AddHistory(effect);
		}

		/// <summary>
		/// A target is rejected if it is missing, has no LaneElement, or is already marked. The
		/// last check means a second destroy aimed at the same card is cancelled instead of being
		/// marked and recorded again.
		/// </summary>
		private static bool IsValidTarget(Entity targetEntity)
		{
			if (targetEntity == null)
			{
				return false;
			}
			if (!targetEntity.HasComponent<LaneElement>())
			{
				return false;
			}
			if (targetEntity.HasComponent<MarkedForDeath>())
			{
				return false;
			}
			return true;
		}

		private void AddHistory(Effect effect)
		{
			// The record copies the target, source, effect entity and effect group ids straight
			// from the effect.
			DestroyCardRecord record = History.AddRecord<DestroyCardRecord>();
			record.TargetId = effect.TargetId;
			record.SourceId = effect.SourceId;
			record.EffectEntityId = effect.EffectEntityId;
			record.EffectGroupId = effect.EffectGroupId;
		}
	}
}
