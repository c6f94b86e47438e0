/*
 * Scores each candidate action in turn and records the highest-scoring one as
 * AiContext.BestAvailableAction. For each candidate it acquires a pooled
 * AiSimulateAndScoreActionDescriptor, copies the player id and simulation settings into it, gets
 * an executor from the factory, and pumps that executor one update at a time until it is done.
 * Scores are appended in candidate order. The previous candidate's descriptor and executor go back
 * to the pool before the next are acquired, and again on pool return.
 */
namespace BravoNor.Core.AI.AiActions
{
    using System.Collections.Generic;
    using BravoNor.Core.Application.PerfCategories;
    using BravoNor.Engine;
    using BravoNor.Engine.Performance;

    public class AiScoreActionsAndStoreBestInContextExecutor : AiActionExecutor<AiScoreActionsAndStoreBestInContextDescriptor>
    {
        [Inject]
        public InstanceManager InstanceManager { private get; set; }
        
        [Inject]
        public AiActionExecutorFactory AiActionExecutorFactory { private get; set; }
        
        [Inject]
        public AiContext AiContext { private get; set; }
        
        [Inject]
        public PerfTracker PerfTracker { private get; set; }

        /// <summary>
        /// -1 means no candidate has started; the first SetupNextCandidate step raises it to 0.
        /// </summary>
        private int CurrentActionIndex = -1;
        
        private ScoreAndExecuteBestActionState State;

        /// <summary>
        /// Scores[i] belongs to ActionsToSimulate[i]. After an abort it holds only the candidates
        /// that finished.
        /// </summary>
        private readonly List<float> Scores = new List<float>();

        private int BestActionIndex = -1;

        /// <summary>
        /// Seeded with float.MinValue, but the BestActionIndex check also lets the first finished
        /// candidate win regardless of its score.
        /// </summary>
        private float BestActionScore = float.MinValue;

        private AiSimulateAndScoreActionDescriptor SimulateAndScoreDescriptor;
        
        private AiSimulateAndScoreActionExecutor SimulateAndScoreActionExecutor;

        private bool AbortWhenAble;

        /// <summary>
        /// Returns -1 until at least one candidate has finished scoring.
        /// </summary>
        public virtual int GetBestActionIndex()
        {
            return BestActionIndex;
        }

        /// <summary>
        /// Valid only for indexes already scored; any higher index is out of range for the list.
        /// </summary>
        public virtual float GetScoreForActionIndex(int index)
        {
            return Scores[index];
        }

        /// <summary>
        /// The flag is checked only after a candidate finishes, so the running simulation completes
        /// and its score counts before the action stops.
        /// </summary>
        public virtual void SetAbortWhenAble()
        {
            AbortWhenAble = true;
        }

        protected override void OnUpdate()
        {
            switch (State)
            {
                case ScoreAndExecuteBestActionState.SetupNextCandidate:
                    State = ScoreAndExecuteBestActionState.SetupNextCandidate;
                    CurrentActionIndex++;

                    // With an empty candidate list, the first update lands here at index 0, stores
                    // nothing and finishes.
                    if (CurrentActionIndex >= AiActionDescriptor.ActionsToSimulate.Count)
                    {
                        StoreBestActionInContextIfWeHaveOne();
                        State = ScoreAndExecuteBestActionState.Done;
                        Done = true;
                        return;
                    }

                    ReturnSimulationInstances();
                
                    // The new descriptor takes over the candidate and all settings, so each
                    // candidate is simulated under identical conditions.
                    SimulateAndScoreDescriptor = InstanceManager.Acquire<AiSimulateAndScoreActionDescriptor>();
                    SimulateAndScoreDescriptor.SimulatedActionDescriptor = AiActionDescriptor.ActionsToSimulate[CurrentActionIndex];
                    SimulateAndScoreDescriptor.PlayerId = AiActionDescriptor.PlayerId;
                    SimulateAndScoreDescriptor.SimulateAndScoreMainPhase = AiActionDescriptor.SimulateAndScoreMainPhase;
                    SimulateAndScoreDescriptor.SimulateAndScoreSurprisePhase = AiActionDescriptor.SimulateAndScoreSurprisePhase;
                    SimulateAndScoreDescriptor.SimulateAndScoreTargeting = AiActionDescriptor.SimulateAndScoreTargeting;
                    SimulateAndScoreDescriptor.NumTurnsToFinish = AiActionDescriptor.NumTurnsToFinish;
                    
                    SimulateAndScoreActionExecutor = (AiSimulateAndScoreActionExecutor)AiActionExecutorFactory.CreateExecutorForDescriptor(SimulateAndScoreDescriptor);
                    // This perf event spans the candidate's whole simulation and is closed when
                    // its executor reports done.
                    PerfTracker.StartEvent(typeof(AI), SimulateAndScoreDescriptor.GetType(), () => SimulateAndScoreDescriptor.ToDebugString());
                    // Falls straight into simulation, so the new candidate's first step runs in
                    // the same update as its setup.
                    goto case ScoreAndExecuteBestActionState.SimulateAndScoreCandidate;
                case ScoreAndExecuteBestActionState.SimulateAndScoreCandidate:
                    State = ScoreAndExecuteBestActionState.SimulateAndScoreCandidate;
                    SimulateAndScoreActionExecutor.UpdateAction();
                
                    if (SimulateAndScoreActionExecutor.IsDone())
                    {
                        PerfTracker.EndEvent();
                        var score = SimulateAndScoreActionExecutor.GetScore();
                        Scores.Add(score);
                        // Strict greater-than keeps the earlier candidate on ties. For example,
                        // scores 3, 5, 5 leave BestActionIndex at 1.
                        if (BestActionIndex == -1 || score > BestActionScore)
                        {
                            BestActionScore = score;
                            BestActionIndex = CurrentActionIndex;
                        }

                        if (AbortWhenAble)
                        {
                            StoreBestActionInContextIfWeHaveOne();
                            State = ScoreAndExecuteBestActionState.Done;
                            Done = true;
                            return;
                        }
                        
                        // The next candidate is set up in the same update that finished this one.
                        goto case ScoreAndExecuteBestActionState.SetupNextCandidate;
                    }
                    break;
                case ScoreAndExecuteBestActionState.Done:
                    State = ScoreAndExecuteBestActionState.Done;
                    Done = true;
                    break;
            }
        }

        private void StoreBestActionInContextIfWeHaveOne()
        {
            if (BestActionIndex >= 0)
            {
                AiContext.BestAvailableAction = AiActionDescriptor.ActionsToSimulate[BestActionIndex];
            }
        }

        public override float GetProgress()
        {
            if (Done)
            {
                return 1f;
            }
            
            if (CurrentActionIndex < 0)
            {
                return 0f;
            }

            // The candidate in progress counts as not done. For example, with 4 candidates at
            // index 1, progress is 1/4 = 0.25.
            return CurrentActionIndex / (float) AiActionDescriptor.ActionsToSimulate.Count;
        }

        /// <summary>
        /// Null checks let this run safely both between candidates and on pool return, even before
        /// any candidate was set up.
        /// </summary>
        private void ReturnSimulationInstances()
        {
            if (SimulateAndScoreDescriptor != null)
            {
                InstanceManager.Return(SimulateAndScoreDescriptor);
                SimulateAndScoreDescriptor = null;
            }

            if (SimulateAndScoreActionExecutor != null)
            {
                InstanceManager.Return(SimulateAndScoreActionExecutor);
                SimulateAndScoreActionExecutor = null;
            }
        }

        /// <summary>
        /// Returns any child instances still held and restores every field, so the next use starts
        /// from the first candidate.
        /// </summary>
        public override void HandleReturnToPool(InstanceManager instanceManager)
        {
            base.HandleReturnToPool(instanceManager);
            ReturnSimulationInstances();
            CurrentActionIndex = -1;
            State = ScoreAndExecuteBestActionState.SetupNextCandidate;
            BestActionIndex = -1;
            BestActionScore = float.MinValue;
            AbortWhenAble = false;
            Scores.Clear();
        }

        private enum ScoreAndExecuteBestActionState
        {
            SetupNextCandidate,
            SimulateAndScoreCandidate,
            Done,
        }
    }
}
