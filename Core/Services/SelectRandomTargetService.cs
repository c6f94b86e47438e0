/*
 * Picks a target at random for a player. It asks TargetEntityFinder for the current effect's valid
 * targets, chooses one with MtRandom and passes a pooled SelectTarget play to the local
 * SelectTargetService. That service's success or failure is forwarded as this service's own
 * result.
 */
using System.Collections.Generic;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Services {
    public class SelectRandomTargetService : BaseService {
        [Inject(PvpContextKey.LocalService)]
        public SelectTargetService SelectTargetService { private get; set; }

        [Inject]
        public TargetEntityFinder TargetFinder { private get; set; }

        [Inject]
        public MtRandom Rng { private get; set; }

        [Inject]
        public InstanceManager Instances { private get; set; }

        public override void Process(Play play) {
            var targets = TargetFinder.FindValidTargetsFromCurrentEffect();
            if (targets.Count == 0) {
                DispatchFailureDelegate(ServiceFailure.NoValidTargets);
                return;
            }
            SelectTargetFromList(play.PlayerId, targets);
        }

        private void SelectTargetFromList(int playerId, IList<int> targets) {
            // The random value is used directly as an index into the target list.
            int ix = Rng.Next(targets.Count);
            int target = targets[ix];
            // Subscribing before SelectTarget means a result dispatched during Process is still
            // forwarded.
            SubscribeToService();
            SelectTarget(playerId, target);
        }

        private void SelectTarget(int playerId, int target) {
            var play = Instances.Acquire<Play>();
            play.Type = PlayType.SelectTarget;
            play.PlayerId = playerId;
            play.Targets.Add(target);
            SelectTargetService.Process(play);
            // The play goes back to the pool right after Process, so SelectTargetService must not
            // keep a reference to it.
            Instances.Return(play);
        }

        private void SubscribeToService() {
            var subscription = new ServiceSubscription();
            subscription.Subscribe(SelectTargetService, DispatchSuccessDelegate, DispatchFailureDelegate);
        }
    }
}
