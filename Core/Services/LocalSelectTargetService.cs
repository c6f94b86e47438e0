/*
 * Handles a target choice locally. The front effect must be a ChooseTargetBlockingEffect owned by
 * the playing player, and the play's first target must be among the targets Finder reports as
 * valid for it. On success the blocking effect is resolved and a SelectTargetEffect is queued
 * after the current group, carrying the blocking effect's source, player, phase, data and context
 * plus the chosen target. The queue is then processed.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using Service = BravoNor.Engine.Service;

namespace BravoNor.Core.Services
{
    public class LocalSelectTargetService : BaseService, SelectTargetService
    {
        [Inject]
        public InstanceManager Instances { private get; set; }
        /// <summary>
        /// The getter is protected, so subclasses can also query valid targets.
        /// </summary>
        [Inject]
        public TargetEntityFinder Finder { protected get; set; }
        [Inject]
        public EffectCollection Effects { private get; set; }
        [Inject]
        public EffectCollectionProcessor EffectCollectionProcessor { private get; set; }

        public override void Process(Play play)
        {
            // Only the first target is used; an empty Targets collection throws here before any
            // check runs.
            int targetId = play.Targets[0];
            Effect effect = Effects.Peek();
            var failure = CanProcessEffectForParameters(effect, play.PlayerId, targetId);
            if(failure != ServiceFailure.None)
            {
                DispatchFailureDelegate(failure);
                return;
            }
            var blockingEffect = (ChooseTargetBlockingEffect)effect;
            blockingEffect.Resolve();
            AddSelectTargetEffect(targetId, blockingEffect, play.OrderInTargetLocation);
            EffectCollectionProcessor.ProcessEffects(Effects);
            DispatchSuccessDelegate();
        }

        /// <summary>
        /// Returns ServiceFailure.None when the play is allowed. The checks run in order of phase,
        /// turn and target, and the first one that fails decides the result.
        /// </summary>
        private ServiceFailure CanProcessEffectForParameters(Effect frontEffect, int playerId, int targetId)
        {
            var chooseTargetBlockingEffect = frontEffect as ChooseTargetBlockingEffect;
            if(chooseTargetBlockingEffect == null)
            {
                return ServiceFailure.InvalidPhase;
            }
            if(chooseTargetBlockingEffect.PlayerId != playerId)
            {
                return ServiceFailure.NotPlayersTurn;
            }
            // Valid targets are computed from the blocking effect as it stands when the play
            // arrives.
            var validTargets = Finder.FindValidTargetsFromEffect(chooseTargetBlockingEffect);
            if(!validTargets.Contains(targetId))
            {
                return ServiceFailure.InvalidTarget;
            }
            return ServiceFailure.None;
        }

        private void AddSelectTargetEffect(int targetId, ChooseTargetBlockingEffect blockingEffect, int orderInLane)
        {
            var chooseTarget = Instances.Acquire<SelectTargetEffect>();
            chooseTarget.EffectEntityId = blockingEffect.EffectEntityId;
            chooseTarget.SourceId = blockingEffect.SourceId;
            chooseTarget.PlayerId = blockingEffect.PlayerId;
            chooseTarget.Phase = blockingEffect.Phase;
            // OrderInLane comes from the play's OrderInTargetLocation, not from the blocking
            // effect.
            chooseTarget.OrderInLane = orderInLane;
            chooseTarget.Data.CopyFrom(blockingEffect.Data);
            chooseTarget.Context.CopyFrom(blockingEffect.Context);
            chooseTarget.AddTarget(targetId);
            Effects.AddAfterCurrentGroup(chooseTarget);
        }

    }
}
