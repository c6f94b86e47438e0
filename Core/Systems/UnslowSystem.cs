/*
 * Removes the Slowed component from the effect's target and adds an UnslowRecord, but only when
 * the target was slowed. A target id that resolves to no entity throws EntityNotFoundException
 * carrying that id.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class UnslowSystem : EffectSystem
    {
        [Inject] public EntityModel Model { private get; set; }
        [Inject] public History History { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<UnslowEffect>(ProcessEffect);
        }

        public void ProcessEffect(UnslowEffect effect)
        {
            UnslowTarget(effect);
        }

        private void UnslowTarget(Effect effect)
        {
            var targetId = effect.TargetId;
            var target = Model.GetEntityById(targetId);
            if (target == null)
            {
                throw new EntityNotFoundException("Id: " + targetId);
            }
            // A target that is not slowed is left alone and no record is written, so the history
            // only holds unslows that changed something.
            if (target.HasComponent<Slowed>())
            {
                target.RemoveComponent<Slowed>();
                var record = History.AddRecord<UnslowRecord>();
                record.TargetId = targetId;
            }
        }
    }
}
