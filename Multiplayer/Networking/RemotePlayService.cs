/*
 * Routes each play to a freshly chosen simulator and passes itself in, so the simulator's outcome
 * comes back through HandlePlayFailure or HandlePlaySuccess to the base dispatchers.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	public class RemotePlayService : BaseService
	{
		[Inject]
		public PlaySimulatorDecider Decider
		{
			private get;
			set;
		}

		public sealed override void Process(Play play)
		{
			Decider.GetPlaySimulator().Simulate(play, this);
		}

		public void HandlePlayFailure(ServiceFailure failure)
		{
			DispatchFailureDelegate(failure);
		}

		public void HandlePlaySuccess()
		{
			DispatchSuccessDelegate();
		}
	}
}
