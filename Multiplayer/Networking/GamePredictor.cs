/*
 * Lets the local player's plays run ahead of the server, with a no-op version and one that runs
 * them in a separate simulated game. The simulated version builds its own injector from the outer
 * injector and RNG provider on first use, then reuses it. CopyCurrentGameState copies live state
 * into that injector, ProcessPlay runs a play through the service bound there, and the other calls
 * fetch objects from the same injector.
 */
using BravoNor.Core;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using System;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// Runs the local player's plays on a copy of the game to predict their result before the server
	/// answers.
	/// </summary>
	public interface GamePredictor
	{
		void CopyCurrentGameState();

		void ProcessPlay(Play play, Action onSuccess, Action<ServiceFailure> onFailure);

		T GetBoundInstance<T>();

		GameDependencies CreateDependencyWrapper();
	}

	public class NullGamePredictor : GamePredictor
	{
		public static void BindTo(strange.extensions.injector.api.IInjectionBinder binder)
		{
			// Binds GamePredictor as a singleton that resolves to this no-op class.
			BindTo(binder.Bind<GamePredictor>().ToSingleton());
		}

		public static void BindTo(strange.extensions.injector.api.IInjectionBinding binding)
		{
			binding.To<NullGamePredictor>();
		}

		public void CopyCurrentGameState()
		{
		}

		public void ProcessPlay(Play play, System.Action onSuccess, System.Action<ServiceFailure> onFailure)
		{
		}

		public T GetBoundInstance<T>()
		{
			// Gives null for reference types and zero values otherwise, so callers must cope with
			// that.
			return default(T);
		}

		public GameDependencies CreateDependencyWrapper()
		{
			// No simulation exists here, so there is no wrapper to fill.
			return null;
		}
	}

	public class ServerAuthoritativeGamePredictor : GamePredictor
	{
		private strange.extensions.injector.api.IInjector PredictiveModelInjector;

		[Inject]
		public BravoNor.Core.AI.SimulatedGameSpawner GameSpawner { private get; set; }

		[Inject]
		public strange.extensions.injector.api.IInjector OutterInjector { private get; set; }

		[Inject]
		public DefaultRngProvider RngProvider { private get; set; }

		[Inject]
		public GameStateCopier GameStateCopier { private get; set; }

		public void ProcessPlay(Play play, System.Action onSuccess, System.Action<ServiceFailure> onFailure)
		{
			// The service factory comes from the prediction injector, so the play changes the
			// simulated game, not the live one.
			Service service = GetBoundInstance<ServiceFactory>().GetService(play.Type);

			(new ServiceSubscription()).Subscribe(service, onSuccess, onFailure);

			// The callbacks are subscribed before Process runs, so a result the service reports
			// during Process still reaches them.
			service.Process(play);
		}

		public T GetBoundInstance<T>()
		{
			return this.GetPredictionModelInjector().binder.GetInstance<T>();
		}

		private strange.extensions.injector.api.IInjector GetPredictionModelInjector()
		{
			if(PredictiveModelInjector == null)
			{
				// Built once. Later calls reuse it, so state copied in stays there between plays
				// until the next copy.
				PredictiveModelInjector = GameSpawner.CreateSimulationForPrediction(OutterInjector, RngProvider);
			}

			return PredictiveModelInjector;
		}


		public void CopyCurrentGameState()
		{
			strange.extensions.injector.api.IInjector predictiveModelInjector = GetPredictionModelInjector();
			GameStateCopier.CopyGameStateTo(predictiveModelInjector);
		}

		public GameDependencies CreateDependencyWrapper()
		{
			strange.extensions.injector.api.IInjector predictiveModelInjector = GetPredictionModelInjector();
			GameDependencies gameDependencies = new GameDependencies();
			// Fills the wrapper's Model and GameStateUtils from the prediction injector.
			predictiveModelInjector.Inject(gameDependencies);
			return gameDependencies;
		}
	}

	public class GameDependencies
	{
		[Inject]
		public EntityModel Model { get; set; }

		[Inject]
		public GameStateUtils GameStateUtils { get; set; }
	}
}
