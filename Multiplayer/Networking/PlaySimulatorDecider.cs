/*
 * Chooses how a play is simulated: a server-authoritative simulator when the authority decider
 * says so, and a client-authoritative one otherwise.
 */
namespace BravoNor.Multiplayer.Networking
{
	public class PlaySimulatorDecider
	{
		[Inject]
		public PvPGameConnector GameConnector
		{
			private get;
			set;
		}

		[Inject]
		public GameCommandSerializer Serializer
		{
			private get;
			set;
		}

		[Inject]
		public PlayServiceProcessor ServiceProcessor
		{
			private get;
			set;
		}

		[Inject]
		public GamePredictor GamePredictor
		{
			private get;
			set;
		}

		[Inject]
		public PvpAuthorityDecider AuthorityDecider
		{
			private get;
			set;
		}

		[Inject]
		public GameStateUpdateHandler GameStateUpdateHandler
		{
			private get;
			set;
		}

		/// <summary>
		/// A new simulator is built on each call, so the per-play fields each simulator stores are
		/// never shared between plays, while the injected collaborators are.
		/// </summary>
		public PlaySimulator GetPlaySimulator()
		{
			if (AuthorityDecider.IsUsingPvpServerAuthority())
			{
				return new ServerAuthoritativePlaySimulator(ServiceProcessor, GameConnector, Serializer, GamePredictor, GameStateUpdateHandler);
			}
			return new ClientAuthoritativePlaySimulator(ServiceProcessor, GameConnector, Serializer);
		}
	}
}
