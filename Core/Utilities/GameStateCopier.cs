/*
 * Fills the instances of a separate simulation injector with deep copies of this context's entity
 * model and its three effect collections. Each destination is fetched from the simulation
 * injector's binder. One InstanceManager from that injector is passed to every copy step.
 */
using BravoNor.Core.AI;
using BravoNor.Engine;
using strange.extensions.injector.api;

namespace BravoNor.Core.Utilities
{
    public class GameStateCopier
    {
        [Inject]
        public EntityModel EntityModel { private get; set; }        
        
        [Inject]
        public EffectCollection Effects { private get; set; }        
        
        [Inject]
        public TriggeredEffectCollection TriggeredEffects { private get; set; }        
        
        [Inject]
        public SuperBlockEffectCollection SuperblockEffects { private get; set; }
        
        public virtual void CopyGameStateTo(IInjector simulationInjector)
        {
            var instanceManager = simulationInjector.binder.GetInstance<InstanceManager>();

            // The entity model is copied through a dedicated EntityModelCopier, while the
            // collections copy themselves through DeepCopyable.
            CopyEntityModel(simulationInjector, instanceManager);
            Copy<EffectCollection>(simulationInjector, Effects, instanceManager);
            Copy<TriggeredEffectCollection>(simulationInjector, TriggeredEffects, instanceManager);
            Copy<SuperBlockEffectCollection>(simulationInjector, SuperblockEffects, instanceManager);
        }

        /// <summary>
        /// T selects the destination binding in the simulation injector. The source is passed as an
        /// object and handed to that destination's DeepCopyFrom.
        /// </summary>
        private void Copy<T>(IInjector simulationInjector, object source, InstanceManager instances) where T : class, DeepCopyable
        {          
            var copyDestination = simulationInjector.binder.GetInstance<T>();
            copyDestination.DeepCopyFrom(source, instances);
        }

        private void CopyEntityModel(IInjector simulationInjector, InstanceManager instanceManager)
        {
            var copier = simulationInjector.binder.GetInstance<EntityModelCopier>();
            var model = simulationInjector.binder.GetInstance<EntityModel>();                
            copier.Copy(EntityModel, model, instanceManager);
        }
    }
}
