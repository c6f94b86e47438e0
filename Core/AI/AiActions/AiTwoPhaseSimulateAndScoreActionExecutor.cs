using System.Collections.Generic;
using BravoNor.Core.AI.AiActions;
using BravoNor.Engine;
using BravoNor.Core;

namespace BravoNor.Core.AI.AiActions
{
    /// <summary>
    /// Runs a scoring executor twice over the same actions: a quick pass with no phase simulation,
    /// then a full pass with actions ordered by the quick scores, so an aborted full pass has
    /// already tried the likeliest actions first.
    /// </summary>
    public class AiTwoPhaseSimulateAndScoreActionExecutor : AiActionExecutor<AiTwoPhaseSimulateAndScoreActionDescriptor>
    {
        /// <summary>
        /// Each OnUpdate call keeps stepping through these states until a pass needs another frame
        /// or the work is Done.
        /// </summary>
        private enum TwoPhaseState
        {
            SetupPass = 0,
            UpdatePass = 1,
            HandlePassCompletion = 2,
            Done = 3
        }

        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        [Inject]
        public AiActionExecutorFactory AiActionExecutorFactory { private get; set; }

        [Inject]
        public AiContext AiContext { private get; set; }

        /// <summary>
        /// Pairs of (index into the base action list, first-pass score), filled once after the
        /// first pass and sorted highest first.
        /// </summary>
        private readonly List<KeyValuePair<int, float>> FirstPassScores = new List<KeyValuePair<int, float>>();

        private AiScoreActionsAndStoreBestInContextDescriptor ActiveDescriptor;
        private AiScoreActionsAndStoreBestInContextExecutor ActiveExecutor;
        /// <summary>
        /// Abort requests are only honoured in the second pass, so the first pass always completes
        /// and a best action is always attempted.
        /// </summary>
        private bool InSecondPass;
        private TwoPhaseState State;

        protected override void OnUpdate()
        {
            // Loops so several state changes can happen in one update; only an unfinished pass or
            // Done leaves the method.
            while (true)
            {
                switch (State)
                {
                    case TwoPhaseState.SetupPass:
                        // if the AI setup shouldn't continue, we're done
                        if (AiContext.AbortCurrentAction && InSecondPass)
                        {
                            State = TwoPhaseState.Done;
                            break;
                        }

                        // create the action descriptor to use for this pass
                        ActiveDescriptor = DuplicateBaseDescriptor();

                        // modify the descriptor based on the pass and action list
                        ModifyDescriptorForCurrentPass(ActiveDescriptor);

                        // create an executor for the modified descriptor
                        ActiveExecutor = (AiScoreActionsAndStoreBestInContextExecutor)AiActionExecutorFactory.CreateExecutorForDescriptor(ActiveDescriptor);

                        State = TwoPhaseState.UpdatePass;
                        break;

                    case TwoPhaseState.UpdatePass:
                        // execute two phase simulation by executing the execute
                        // for each pass until done
                        if (!ActiveExecutor.IsDone())
                        {
                            ActiveExecutor.UpdateAction();
                        }

                        // Checked again because the update above may have just finished the pass.
                        if (!ActiveExecutor.IsDone())
                        {
                            // if the AI setup should not continue, tell the
                            // executor that we should abort
                            if (AiContext.AbortCurrentAction && InSecondPass)
                            {
                                // The executor is asked to stop rather than dropped, so its best
                                // action so far can still be read in HandlePassCompletion.
                                ActiveExecutor.SetAbortWhenAble();
                            }

                            return;
                        }

                        State = TwoPhaseState.HandlePassCompletion;
                        break;

                    case TwoPhaseState.HandlePassCompletion:
                        // after either pass, fill in the best action
                        if (!InSecondPass)
                        {
                            // if this is the first pass, save off the scores
                            for (int i = 0; i < ActiveDescriptor.ActionsToSimulate.Count; ++i)
                            {
                                FirstPassScores.Add(new KeyValuePair<int, float>(
                                    key: i,
                                    value: ActiveExecutor.GetScoreForActionIndex(i)));
                            }

                            SortFirstPassScoresHighestToLowest();

                            // Storing the first-pass best now means an abort during the second
                            // pass still leaves a usable action in context.
                            SetBestActionInContext();

                            // return objects to the pool
                            ReturnInstances();

                            InSecondPass = true;

                            State = TwoPhaseState.SetupPass;
                            break;
                        }

                        // The second pass's list is reordered, so its best index is looked up in
                        // that reordered list, not the base one.
                        SetBestActionInContext();

                        // return objects to the pool
                        ReturnInstances();

                        State = TwoPhaseState.Done;
                        break;

                    case TwoPhaseState.Done:
                        Done = true;
                        return;

                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// A negative index leaves whatever action is already in context, such as the first-pass
        /// choice.
        /// </summary>
        private void SetBestActionInContext()
        {
            int bestActionIndex = ActiveExecutor.GetBestActionIndex();

            // ensure we have a best action index, as score-based action
            // executors does not guarantee this
            if (bestActionIndex >= 0)
            {
                // set the current best available action in context
                AiContext.BestAvailableAction = ActiveDescriptor.ActionsToSimulate[bestActionIndex];
            }
        }

        /// <summary>
        /// Nulling the fields makes a second call harmless, as when HandleReturnToPool runs after a
        /// finished run.
        /// </summary>
        private void ReturnInstances()
        {
            if (ActiveDescriptor != null)
            {
                InstanceManager.Return(ActiveDescriptor);
            }

            if (ActiveExecutor != null)
            {
                InstanceManager.Return(ActiveExecutor);
            }

            ActiveDescriptor = null;
            ActiveExecutor = null;
        }

        /// <summary>
        /// First pass has no phases.  Second pass keeps the base phases and orders the actions by first pass score.
        /// </summary>
        private void ModifyDescriptorForCurrentPass(AiScoreActionsAndStoreBestInContextDescriptor activeDescriptor)
        {
            // The first pass keeps the base order and only drops main and surprise phase
            // simulation, which makes it cheaper.
            if (!InSecondPass)
            {
                activeDescriptor.SimulateAndScoreMainPhase = false;
                activeDescriptor.SimulateAndScoreSurprisePhase = false;
            }
            else
            {
                // fill the descriptor with the actions sorted in descending
                // order according to the first pass scores
                FillDescriptorWithActionsSortedByFirstPassScore(activeDescriptor);
            }
        }

        /// <summary>
        /// Keys are indices into the base descriptor's list, which keeps its original order; e.g.
        /// scores {0:2.0, 1:5.0, 2:3.0} give actions 1, 2, 0.
        /// </summary>
        private void FillDescriptorWithActionsSortedByFirstPassScore(AiScoreActionsAndStoreBestInContextDescriptor activeDescriptor)
        {
            // clear out the actions for the descriptor
            activeDescriptor.ActionsToSimulate.Clear();

            // loop through the sorted (descending score order) action pairs (index and score)
            // and add the action at that index to the descriptor list
            foreach (KeyValuePair<int, float> actionPair in FirstPassScores)
            {
                activeDescriptor.ActionsToSimulate.Add(
                    AiActionDescriptor.BaseDescriptor.ActionsToSimulate[actionPair.Key]);
            }
        }

        /// <summary>
        /// List.Sort is not stable, so actions with equal scores may come out in any order.
        /// </summary>
        private void SortFirstPassScoresHighestToLowest()
        {
            // sort the scores in descending order
            FirstPassScores.Sort((KeyValuePair<int, float> a, KeyValuePair<int, float> b) =>
            {
                // this comparison results in descending ordering
                return b.Value.CompareTo(a.Value);
            });
        }

        /// <summary>
        /// The copy is taken from the pool and filled by hand; the base descriptor itself is never
        /// changed.
        /// </summary>
        private AiScoreActionsAndStoreBestInContextDescriptor DuplicateBaseDescriptor()
        {
            AiScoreActionsAndStoreBestInContextDescriptor baseDescriptor = AiActionDescriptor.BaseDescriptor;

            // grab a new descriptor (will grab a new one from the pool)
            AiScoreActionsAndStoreBestInContextDescriptor newDescriptor =
                InstanceManager.Acquire<AiScoreActionsAndStoreBestInContextDescriptor>(true);

            newDescriptor.NumTurnsToFinish = baseDescriptor.NumTurnsToFinish;
            newDescriptor.PlayerId = baseDescriptor.PlayerId;
            newDescriptor.SimulateAndScoreMainPhase = baseDescriptor.SimulateAndScoreMainPhase;
            newDescriptor.SimulateAndScoreSurprisePhase = baseDescriptor.SimulateAndScoreSurprisePhase;
            newDescriptor.SimulateAndScoreTargeting = baseDescriptor.SimulateAndScoreTargeting;

            // copy the list of actions (does not make copies of the actions themselves)
            for (int i = 0; i < baseDescriptor.ActionsToSimulate.Count; ++i)
            {
                newDescriptor.ActionsToSimulate.Add(baseDescriptor.ActionsToSimulate[i]);
            }

            return newDescriptor;
        }


        /// <summary>
        /// The <see cref="AiTwoPhaseSimulateAndScoreActionExecutor"/> is itself
        /// poolable, and as such will only be returned to the pool *from outside itself*.
        /// Outside systems and logic that interact with this will need to return the object
        /// to the pool in such a way that the <see cref="HandleReturnToPool"/> method is called.
        /// </summary>
        public override void HandleReturnToPool(InstanceManager instanceManager)
        {
            // Resets every pass field so the pooled instance starts again from SetupPass with no
            // stale scores.
            base.HandleReturnToPool(instanceManager);

            ReturnInstances();

            State = TwoPhaseState.SetupPass;
            InSecondPass = false;
            FirstPassScores.Clear();
        }
    }
}
