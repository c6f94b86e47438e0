/*
 * Runs a play through the service registered for its type and routes that service's result to the
 * caller's success or failure callback.
 */
using System;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	public class PlayServiceProcessor
	{
		[Inject]
		public ServiceFactory ServiceFactory
		{
			private get;
			set;
		}

		public void Process(Play play, Action onSuccess, Action<ServiceFailure> onFailure)
		{
			Service service = ServiceFactory.GetService(play.Type);
			new ServiceSubscription().Subscribe(service, onSuccess, onFailure);
			service.Process(play);
		}
	}
}
