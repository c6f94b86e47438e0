/*
 * Logs the start of an ability redirect. The effect's original source, effect entity, source,
 * ability group and effect group ids are copied into a new RedirectAbilityStartRecord. When the
 * effect entity has an assignable Redirector, that component's runtime type is stored too.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
	public class RedirectAbilityStartSystem : EffectSystem
	{
		[Inject] public History History { private get; set; }
		[Inject] public EntityModel Entities { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<RedirectAbilityStartEffect>(ProcessEffect);
		}

		public void ProcessEffect(RedirectAbilityStartEffect effect)
		{
			var record = History.AddRecord<RedirectAbilityStartRecord>();
			record.OriginalSourceId = effect.OriginalSourceId;
			record.SetValue(RecordKey.EffectId, effect.EffectEntityId);
			record.SetValue(RecordKey.SourceId, effect.SourceId);
			record.SetValue(RecordKey.AbilityGroupId, effect.AbilityGroupId);
			record.SetValue(RecordKey.EffectGroupId, effect.EffectGroupId);

			var redirector = Entities.GetEntityById(effect.EffectEntityId).GetAssignableComponent<Redirector>();
			// Without a Redirector, the RedirectorType key is simply left unset on the record.
			if (null != redirector)
			{
				record.SetValue(RecordKey.RedirectorType, redirector.GetType());
			}
		}

	}
}
